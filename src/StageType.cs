/// <summary>
/// ステージ要素の種類（stage テーブルの type の値）
/// </summary>
public enum StageType
{
	None,

	Player,

	Background,

	Frame,

	Distance,

	Star,

	Food,

	Friendly,

	Enemy,

	Boss,
}
