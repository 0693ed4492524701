namespace Cross.Android
{
	/// <summary>
	/// What a notice's button does, as the server numbers it.
	/// </summary>
	public enum DialogButtonType
	{
		None,
		Url,
		ApplicationQuit,
	}
}
