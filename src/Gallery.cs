using System.Collections.Generic;
using Cross;
using UnityEngine;
using UI = UnityEngine.UI;

/// <summary>
/// ギャラリー画面
/// </summary>
public class Gallery : SceneBase
{
	/// <summary>
	/// チャプター画面オブジェクト
	/// </summary>
	[SerializeField]
	private ChapterView chapterView;

    /// <summary>
    /// トランジション画面オブジェクト
    /// </summary>
    [SerializeField]
    private UI.Image TransitionFilterImage;

	/// <summary>
	/// チャプターボタンオブジェクト
	/// </summary>
	[SerializeField]
	private ChapterButton[] chapterButton;

	/// <summary>
	/// グループ化されたストーリーデータ
	/// </summary>
	private List<StoryDto> groupByStoryData;

	/// <summary>
	/// 初期化処理
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		groupByStoryData = MainDatabaseController.Story.LoadGroupBy();

		// A chapter button is shown only once the stage of its first grouped story entry has been
		// reached; groupByStoryData needs at least one entry per button.
		int stage = PlayerData.LoadCurrentStage();

		//ボタン数分
		for (int i = 0, n = chapterButton.Length; i < n; i++)
		{
			//チャプターボタンを初期化する
			chapterButton[i].Initialize(i + 1, OnClickChapterButton);

			//ボタン表示状態の切り替え
			chapterButton[i].renderer.gameObject.SetActive(groupByStoryData[i].master.Stage <= stage);
			//先頭データを基準にして表示切替する
		}
	}

    /// <summary>
    /// フェードインの処理が終了したときの処理
    /// </summary>
    public void OpenFinish()
    {
        TransitionFilterImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// フェードアウトの処理を開始するときの処理
    /// </summary>
    public void CloseStart()
    {
        TransitionFilterImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// ボタンをクリックした時の処理
    /// </summary>
    private void OnClickChapterButton(int index)
	{
		//ステージ情報を取得
		var stageDto = groupByStoryData[index - 1];
		var stage = stageDto.master;
		//チャプターに表示する分のデータを取得
		var storyData = MainDatabaseController.Story.Load(stage.Stage, stage.When);
		//チャプター状態を開く
		this.chapterView.Open(index, chapterButton[index - 1].renderer, storyData);
	}
}
