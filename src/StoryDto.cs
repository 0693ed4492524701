/// <summary>
/// story テーブルの 1 行
/// </summary>
public class StoryDto
{
	#region フィールド

	/// <summary>
	/// 行の値
	/// </summary>
	public Master master;

	#endregion

	#region クラス

	/// <summary>
	/// story テーブルの列
	/// </summary>
	public class Master
	{
		/// <summary>
		/// ステージ番号
		/// </summary>
		public int Stage { get; set; }

		/// <summary>
		/// ステージの前（0）か後（1）か
		/// </summary>
		public int When { get; set; }

		/// <summary>
		/// 表示する秒数
		/// </summary>
		public int Time { get; set; }

		/// <summary>
		/// 画像番号（Image/Story/st_N）
		/// </summary>
		public int Image { get; set; }
	}

	#endregion
}
