namespace Cross.Android
{
	/// <summary>
	/// Android's own resource ids.
	/// </summary>
	public static class R
	{
		public enum drawable
		{
			ic_dialog_alert = 17301543,
		}
	}
}
