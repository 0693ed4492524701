/*
 * A put manager whose only change is reporting StageType.Food.
 */
using UnityEngine;

/// <summary>
/// 食べ物管理クラス
/// </summary>
public class FoodManager : PutManagerBase
{
	#region 派生フィールド

	public override StageType StageType
	{
		get { return StageType.Food; }
	}

	#endregion
}
