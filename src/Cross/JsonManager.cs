using System;
using UnityEngine;

namespace Cross
{
	/// <summary>
	/// Makes JSON requests to the server and runs them (on its own GameObject, kept across scenes).
	/// </summary>
	public class JsonManager : SingletonDontDestroy<JsonManager>
	{
		/// <summary>
		/// A request POSTing the pairs (key, value, key, value...; a null value is left out).
		/// Nothing is sent until Start.
		/// </summary>
		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] keyValues)
		{
			WWWForm form = new WWWForm();
			if (keyValues != null)
			{
				for (int i = 0; i + 1 < keyValues.Length; i += 2)
				{
					if (keyValues[i] == null || keyValues[i + 1] == null)
					{
						continue;
					}
					form.AddField(keyValues[i].ToString(), keyValues[i + 1].ToString());
				}
			}
			return new JsonOperation(url, form, success, failure, @finally);
		}
	}
}
