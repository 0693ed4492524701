namespace Cross.Android
{
	/// <summary>
	/// A notice's condition, as the server numbers it.
	/// </summary>
	public enum DialogIfType
	{
		Default,
		VersionUp,
	}
}
