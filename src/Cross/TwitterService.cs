/*
 * Starts a JSON request that records a tweet by device id and type. It returns the operation
 * already started, with the caller's callbacks attached.
 */
using UnityEngine;
using System;
using LitJson;

namespace Cross
{
	public static class TwitterService
	{
		public static JsonOperation Tweet(string deviceId,int type,Action<JsonOperation> success,Action<JsonOperation> failure,Action<JsonOperation> @finally)
		{
			// The type is sent as its decimal string.
			var operation = JsonManager.Create("http://api.example:8080/Game_Web/rest/twitter/tweet",success,failure,@finally,"device_id",deviceId,"type",type.ToString());
			operation.Start();
			return operation;
		}
	}
}
