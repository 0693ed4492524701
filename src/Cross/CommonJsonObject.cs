using System;

namespace Cross
{
	/// <summary>
	/// Base of the JSON objects of the Facebook server's answers.
	/// </summary>
	[Serializable]
	public class CommonJsonObject
	{
	}
}
