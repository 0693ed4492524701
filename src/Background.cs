using Cross;
using UnityEngine;

/// <summary>
/// 背景プラグイン
/// </summary>
public class Background : BackgroundBase
{
	/// <summary>
	/// ステージタイプを取得する
	/// </summary>
	public override StageType StageType
	{
		get
		{
			return StageType.Background;
		}
	}

	/// <summary>
	/// 画像ID
	/// </summary>
	protected override int[] ImageId
	{
		get
		{
			// One renderer drawing the bg_<stage>_1 image.
			return new int[] { 1 };
		}
	}
}
