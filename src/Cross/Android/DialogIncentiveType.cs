namespace Cross.Android
{
	/// <summary>
	/// A notice's incentive, as the server numbers it.
	/// </summary>
	public enum DialogIncentiveType
	{
		None,
	}
}
