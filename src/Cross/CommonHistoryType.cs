namespace Cross
{
	/// <summary>
	/// The type of a common history, sent as its number.
	/// </summary>
	public enum CommonHistoryType
	{
		Play,
	}
}
