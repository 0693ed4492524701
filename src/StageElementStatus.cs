/// <summary>
/// 配置待ちの要素（行と、その位置）
/// </summary>
public class StageElementStatus
{
	#region プロパティ

	public StageDto StageDto { get; private set; }

	/// <summary>
	/// X（100 倍の値）
	/// </summary>
	public int X { get; private set; }

	/// <summary>
	/// Y（100 倍の値）
	/// </summary>
	public int Y { get; private set; }

	#endregion

	#region メソッド

	public StageElementStatus(StageDto stageDto, int x, int y)
	{
		StageDto = stageDto;
		X = x;
		Y = y;
	}

	#endregion
}
