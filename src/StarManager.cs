/*
 * Numbers stars as they are spawned in star-type stages, counting from 1 in spawn order.
 */
using UnityEngine;

public class StarManager : PutManagerBase
{
	private int count = 0;

	#region 派生フィールド

	public override StageType StageType
	{
		get { return StageType.Star; }
	}

	#endregion

	#region 派生メソッド

	protected override void OnSpawn (PutElementBase e)
	{
		base.OnSpawn( e );

		// ゲームアイテムと言い切る
		Star star = e as Star;
		if( e == null )
		{
			return;
		}

		// The counter goes up before it is assigned, so the first star spawned gets 1.
		++count;

		// 番号を付与
		star.Number = count;
	}

	#endregion
}
