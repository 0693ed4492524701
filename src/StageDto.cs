/// <summary>
/// stage テーブルの 1 行
/// </summary>
public class StageDto
{
	#region フィールド

	/// <summary>
	/// 行の値
	/// </summary>
	public Master master;

	#endregion

	#region クラス

	/// <summary>
	/// stage テーブルの列（位置などは 100 倍の値）
	/// </summary>
	public class Master
	{
		/// <summary>
		/// 要素の種類（StageType の値）
		/// </summary>
		public int Type { get; set; }

		public int Int01 { get; set; }

		public int Int02 { get; set; }

		public int Int03 { get; set; }

		public int Int04 { get; set; }
	}

	#endregion
}
