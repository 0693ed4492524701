/*
 * A debug panel that lists the saved status of stages 1 to stage in a text. Inspector toggles can
 * redraw the list or mark those stages cleared.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs in the editor too, so flipping the inspector flags acts without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class StageDataView : MonoBehaviour
{
	#region フィールド

	/// <summary>
	/// プレイ済みを未プレイに戻す
	/// </summary>
	[SerializeField]
	protected bool refresh;

	/// <summary>
	/// プレイ済みのステージを解放する
	/// </summary>
	[SerializeField]
	protected bool release;

	/// <summary>
	/// 攻略ステージ
	/// </summary>
	[SerializeField]
	protected int stage;

	/// <summary>
	/// テキスト
	/// </summary>
	[SerializeField]
	protected Text text;

	#endregion

	#region メソッド

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{
		// Outside debug builds the panel hides itself.
		if ( Debug.isDebugBuild == true )
		{
			Refresh();
		}
		else
		{
			this.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// フレームが更新される
	/// </summary>
	private void Update()
	{
		if ( release )
		{
			// Release also sets refresh, so the list shows the new statuses in the same frame.
			release = false;
			refresh = true;
			Release();
		}

		if ( refresh )
		{
			refresh = false;
			Refresh();
		}
	}

	/// <summary>
	/// 再作成
	/// </summary>
	private void Refresh()
	{
		if ( text == null )
		{
			return;
		}

		// Rebuilds the text from scratch, one "index : status" line per stage, with no newline
		// before the first.
		text.text = string.Empty;

		//全ステージ表示
		for ( int index = 1, count = stage + 1; index < count; ++index )
		{
			if ( index > 1 )
			{
				text.text += "\n";
			}

			PlayerStageStatus status = PlayerData.LoadStage( index );

			text.text += index + " : " + status;

		}
	}

	/// <summary>
	/// ステージの解放
	/// </summary>
	private void Release()
	{
		// Marks stages 1 to stage cleared with 3 stars, then makes stage the current stage.
		for ( int i = 1, count = stage + 1; i < count; ++i )
		{
			PlayerData.ClearStage( i, 3 );
		}

		PlayerData.SaveCurrentStage( stage );

	}
	#endregion
}
