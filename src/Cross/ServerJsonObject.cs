/*
 * Holds the server's current time as a deserialized date-time.
 */
using System;
using UnityEngine;

namespace Cross
{
	#region Json
	[Serializable]
	public class ServerJsonObject : UtilityJsonObject
	{
		public DateTime serverTime;
	}
	#endregion
}
