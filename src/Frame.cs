using Cross;
using UnityEngine;

/// <summary>
/// 背景プラグイン
/// </summary>
public class Frame : BackgroundBase
{
	/// <summary>
	/// ステージタイプを取得する
	/// </summary>
	public override StageType StageType
	{
		get
		{
			return StageType.Frame;
		}
	}

	/// <summary>
	/// 画像ID
	/// </summary>
	protected override int[] ImageId
	{
		get
		{
			// Order matches renderer slots: id 2 for the top frame, id 3 for the bottom.
			return new int[] { 2, 3 };
		}
	}

	/// <summary>
	/// 上の枠のRendererを取得する
	/// </summary>
	protected Renderer Top
	{
		get
		{
			// Requires at least two renderers in the inspector.
			return renderer[0];
		}
	}

	/// <summary>
	/// 下の枠のRendererを取得する
	/// </summary>
	protected Renderer Bottom
	{
		get
		{
			return renderer[1];
		}
	}
}
