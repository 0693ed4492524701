/// <summary>
/// ボス５
/// </summary>
public class Boss5 : Boss1
{
	/// <summary>
	/// ボスのパラメーターを取得する
	/// </summary>
	public override string BossParameterPath
	{
		get
		{
			// Only the parameter prefab path differs from Boss1.
			return "Prefabs/Boss/BossParameter5";
		}
	}
}
