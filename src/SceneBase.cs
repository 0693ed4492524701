#region

using UnityEngine;

#endregion

/// <summary>
/// シーンのルート。エンジンの Start で Initialize する。
/// </summary>
public abstract class SceneBase : LifecycleBase
{
	#region メソッド

	/// <summary>
	/// シーン開始時に初期化する
	/// </summary>
	protected virtual void Start()
	{
		Initialize();
	}

	#endregion
}
