namespace Cross.Android
{
	/// <summary>
	/// How often a notice is shown; a positive number from the server is a count of showings.
	/// </summary>
	public enum CountType
	{
		/// <summary>
		/// 0: every launch.
		/// </summary>
		毎起動時表示,

		/// <summary>
		/// -2: never again.
		/// </summary>
		以降表示しない = -2,

		/// <summary>
		/// -1: every launch until the left (don't show) button is pressed.
		/// </summary>
		否表示ボタン押下後,
	}
}
