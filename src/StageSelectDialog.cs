using UnityEngine;
using System; 
using UnityEngine.UI;

public class StageSelectDialog : LifecycleBase
{
	#region フィールド

	[SerializeField]
	protected Text indexText;

	[SerializeField]
	protected UnityEngine.UI.Image filter;

	[SerializeField]
	protected float time;

	[SerializeField]
	protected SceneEffectName sceneEffectName;

	[SerializeField]
	protected UnityEngine.UI.Image leftStar;

	[SerializeField]
	protected UnityEngine.UI.Image centerStar;

	[SerializeField]
	protected UnityEngine.UI.Image rightStar;

	[SerializeField]
	protected Animator lifeRecoveryDialogAnimator;

	/// <summary>
	/// ステージ番号
	/// </summary>
	protected int index;

	/// <summary>
	/// ステージボタン
	/// </summary>
	protected StageButton stageButton;

	/// <summary>
	/// 処理中の移動時間
	/// </summary>
	protected float _time;

	#endregion

	#region プロパティ

	/// <summary>
	/// 待機
	/// </summary>
	protected override Action InitializeMode
	{
		get
		{
			// With no mode set, the dialog stays still until Open starts it.
			return null;
		}
	}

	/// <summary>
	/// ステージ番号
	/// </summary>
	public int Index
	{
		get
		{
			return index;
		}

		set
		{
			index = value;
			if ( indexText != null )
			{
				indexText.text = "STAGE " + index;
			}
		}
	}

	#endregion

	#region メソッド

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public void Open(StageButton button)
	{
		this.gameObject.SetActive( true );

		stageButton = button;

		Index = stageButton.Index;

		transform.localScale = Vector3.zero;

		PlayerStageStatus stageStatus = PlayerData.LoadStage( index );
		// Stars come from status minus Clear0, as ClearStage stores them; a stage not cleared
		// gives 0 or less, so no stars show.
		int star = (int)stageStatus - (int)PlayerStageStatus.Clear0;
		Image[] stars = new Image[]
			{
				this.leftStar, this.centerStar, this.rightStar,
			};
		for ( int i = 0, count = stars.Length; i < count; ++i )
		{
			stars[i].gameObject.SetActive( i < star );
		}

		// Scale starts at zero and grows to one.
		MoveStart( Open );
	}

	/// <summary>
	/// 開きはじめてから呼ばれます
	/// </summary>
	protected void Open()
	{
		Move( Vector3.zero, Vector3.one );
	}

	/// <summary>
	/// 待機
	/// </summary>
	protected void Idle()
	{
	}

	/// <summary>
	/// 閉じはじめる
	/// </summary>
	protected void Close()
	{
		Move( Vector3.one, Vector3.zero );
	}

	/// <summary>
	/// 移動の開始
	/// </summary>
	public void MoveStart(Action action)
	{
		_time = 0.0f;

		//ブロッカーを表示する
		filter.gameObject.SetActive( true );
		// Runs the first step now, so the first frame is already animated.
		action();
		Switch( action );
	}

	/// <summary>
	/// 移動する
	/// </summary>
	protected void Move(Vector3 start, Vector3 end)
	{
		// A time of 0 finishes in one step.
		_time += time == 0 ? 1 : Time.deltaTime / time;
		if ( 1 <= _time )
		{
			_time = 0.0f;

			//背面のブロッカーを非表示にする
			filter.gameObject.SetActive( false );

			transform.localScale = end;
			// Closing (shrinking to zero) also deactivates the dialog.
			if ( end.sqrMagnitude < start.sqrMagnitude )
			{
				this.gameObject.SetActive( false );
			}
			Switch( Idle );
		}
		else
		{
			transform.localScale = Vector3.Lerp( start, end, _time );
		}
	}

	/// <summary>
	/// ゲーム開始
	/// </summary>
	public void GamePlay()
	{
		// With no lives left, the life-recovery dialog opens and the game does not start.
		if ( 0 < PlayLifeManager.PlayLife.Current )
		{
			GameScene.ChangeScene( Index, sceneEffectName, sceneEffectName );
		}
		else
		{
			lifeRecoveryDialogAnimator.Play( "open" );
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Return()
	{
		Switch( Close );
	}

	#endregion
}
