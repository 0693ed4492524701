#region

using System.Collections.Generic;

#endregion

/// <summary>
/// 複数の行から要素を作る管理クラスの基底
/// </summary>
public abstract class StageElementManagerBase : StageElementBase
{
	#region フィールド

	/// <summary>
	/// まだ配置していない要素
	/// </summary>
	protected List<StageElementStatus> statusList;

	/// <summary>
	/// 配置した要素
	/// </summary>
	protected List<PutElementBase> elementList;

	#endregion

	#region メソッド

	/// <summary>
	/// 行を受け取って初期化する
	/// </summary>
	public virtual void Initialize(params StageDto[] stageDto)
	{
		// 管理クラス自身の行はない
		base.Initialize( (StageDto)null );

		statusList = new List<StageElementStatus>();
		elementList = new List<PutElementBase>();
	}

	#endregion
}
