/// <summary>
/// プレイヤーの操作方法
/// </summary>
public enum PlayerOperation
{
	/// <summary>
	/// 指を追いかける
	/// </summary>
	Follow = 0,

	/// <summary>
	/// 指と同じだけ動く
	/// </summary>
	Synchro,
}
