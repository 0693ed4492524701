using System;

namespace Cross
{
	/// <summary>
	/// Base of the JSON objects of the game server's answers.
	/// </summary>
	[Serializable]
	public class UtilityJsonObject
	{
	}
}
