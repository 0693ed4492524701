/// <summary>
/// レイヤー名（値はエンジンのレイヤー番号）
/// </summary>
public enum LayerName
{
	Item = 8,

	Enemy = 9,

	Boss = 10,

	Death = 11,

	Object = 12,
}
