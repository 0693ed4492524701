#region

using UnityEngine;

#endregion

/// <summary>
/// プレイライフ（ステージを遊べる残り回数）の管理
/// </summary>
public static class PlayLifeManager
{
	#region クラス

	/// <summary>
	/// プレイライフ
	/// </summary>
	public static class PlayLife
	{
		/// <summary>
		/// 最初に持っているライフ
		/// </summary>
		public const int Max = 5;

		private const string Key = "PlayLifeManager/PlayLife/Current";

		/// <summary>
		/// 残りのライフ（保存値、初回は Max）
		/// </summary>
		public static int Current
		{
			get { return PlayerPrefs.GetInt( Key, Max ); }
		}
	}

	#endregion
}
