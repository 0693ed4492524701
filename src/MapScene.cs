/*
 * Sets up the map scene. It registers the user if no generate id is stored, loads the background
 * texture from bytes, keeps only the stage buttons up to the current stage, and starts the camera
 * on the last one.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;

/// <summary>
/// シーンベースを継承した地図
/// </summary>
public class MapScene : SceneBase
{
	[SerializeField]
	private MeshRenderer background;

	[SerializeField]
	private MapCamera mapCamera;

	[SerializeField]
	private List<StageButton> stageButtonList;

	public static bool ReleaseNextStage { get; set; }

	public StageButton CurrentStageButton
	{
		get
		{
			// After trimming in Initialize, the last remaining button is the furthest unlocked
			// stage.
			return stageButtonList[stageButtonList.Count - 1];
		}
	}

	/// <summary>
	/// シーンの作成
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		// 未登録ならユーザー登録し、generate id を保存する
		if ( string.IsNullOrEmpty( Utility.GenerateId ) )
		{
			// Registration answers through a callback, which stores the returned id.
			Service.UserRegister( user => Utility.GenerateId = user.generateId );
		}

		TextAsset textAsset = Resources.Load( "Image/Background/map", typeof( TextAsset ) ) as TextAsset;
		background.material.mainTexture = textAsset.bytes.ToTexture2D();

		int currentStage = PlayerData.LoadCurrentStage();
		// Removes every button at index currentStage or above. A current stage of 3 keeps indices
		// 0 to 2.
		for ( int i = stageButtonList.Count - 1; i >= currentStage; --i )
		{
			StageButton stageButton = stageButtonList[i];
			if ( stageButton != null )
			{
				stageButton.gameObject.Destroy();
			}
			stageButtonList.RemoveAt( i );
		}

		// Must follow the texture load and the trimming, because the camera reads the texture size
		// and the button position.
		mapCamera.Initialize( CurrentStageButton, background );
	}
}
