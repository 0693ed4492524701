/// <summary>
/// ステージの状態（クリアは 3 + 星の数）
/// </summary>
public enum PlayerStageStatus
{
	None = 0,

	Release = 1,

	Play = 2,

	Clear0 = 3,

	Clear1,

	Clear2,

	Clear3,
}
