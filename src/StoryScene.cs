/*
 * Shows a story between scenes. ChangeScene stores the destination and effects in static
 * properties, then loads story data for the stage and timing. If there is none, it goes straight
 * to the destination. Otherwise it opens the story scene. There, Initialize plays the slides
 * through StoryView, and Complete moves on to the stored destination with a fade.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryScene : SceneBase
{
	[SerializeField]
	private StoryView storyView;

	/// <summary>
	/// Static, so the values survive the scene change and the story scene can read them in
	/// Initialize.
	/// </summary>
	public static int Stage { get; private set; }
	public static int When { get; private set; }
	public static Scene To { get; private set; }
	public static SceneEffectName Out { get; private set; }
	public static SceneEffectName In { get; private set; }
	public static List<StoryDto> StoryData { get; private set; }


	public static void ChangeScene(int stage, int when, Scene to)
	{
		// Fades both out and in by default.
		ChangeScene( stage, when, to, SceneEffectName.Fade, SceneEffectName.Fade );
	}

	public static void ChangeScene(int stage, int when, Scene to, SceneEffectName effect)
	{
		ChangeScene( stage, when, to, effect, effect );
	}

	public static void ChangeScene(int stage, int when, Scene to, SceneEffectName @out, SceneEffectName @in)
	{
		Stage = stage;
		When = when;
		To = to;
		Out = @out;
		In = @in;

		//ストーリーのデータ取得
		StoryData = MainDatabaseController.Story.Load( stage, when );

		// データがなければシーン切り替え
		if( StoryData == null || StoryData.Count == 0 )
		{
			// With no story pages, it goes straight to the stored destination with the given
			// effects.
			ChangeScene();
			return;
		}

		// The story scene uses the same out and in effects as the request.
		ChangeScene( Scene.Story, @out, @in );
	}

	private static void ChangeScene()
	{
		// Uses the destination and effects saved by the public ChangeScene.
		ChangeScene( To, Out, In );
	}

	private static void ChangeScene(SceneEffectName sceneEffectName)
	{
		ChangeScene( To, sceneEffectName, sceneEffectName );
	}

	private static void ChangeScene(Scene sceneName, SceneEffectName @out, SceneEffectName @in)
	{
		SceneManager.ChangeScene( sceneName, @out, @in );
	}

	public override void Initialize()
	{
		base.Initialize();

		// サウンド再生
		SoundManager.PlaySe( Se.StorySlide );

		// ユーザー情報
		Cross.Service.UpdateUserProgress( Cross.Service.UserProgress.StoryStart );

		// ストーリー再生
		storyView.Initialize( StoryData, Complete );
	}

	public void Complete()
	{
		// ユーザー情報
		Cross.Service.UpdateUserProgress( Cross.Service.UserProgress.StoryFinish );

		// The destination is the one saved earlier. The exit always fades, whatever effects were
		// requested.
		ChangeScene( SceneEffectName.Fade );
	}
}
