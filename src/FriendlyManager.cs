/*
 * Makes the PutManagerBase it extends take the stage's Friendly rows.
 */
using UnityEngine;

/// <summary>
/// 仲間管理クラス
/// </summary>
public class FriendlyManager : PutManagerBase
{
	#region 派生フィールド

	public override StageType StageType
	{
		get { return StageType.Friendly; }
	}

	#endregion
}
