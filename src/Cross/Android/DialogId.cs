namespace Cross.Android
{
	/// <summary>
	/// A notice's id on the server (its "id"); a scene sets the number of its notice.
	/// </summary>
	public enum DialogId
	{
		None = 0,
	}
}
