/*
 * Finds the Twitter app by package or application name and opens its post URL with the message.
 * The target GameObject and method name receive the outcome, which the TweetResult strings
 * describe.
 */
using UnityEngine;
using Cross;

namespace Cross.Android
{
	public static class TwitterManager
	{
		private const string TweetUrl = "twitter://post?message=";

		public static bool IsExistApplication
		{
			get
			{
				return UserData.IsExistApplicationFromPackageName("com.twitter.android") || UserData.IsExistApplicationFromApplicationName("twitter");
			}
		}

		public static string DeviceId
		{
			get
			{
				// Falls back to the MAC address when the device id is null or empty.
				return string.IsNullOrEmpty(UserData.DeviceId) == true ? UserData.MacAddress : UserData.DeviceId;
			}
		}

		public static class TweetResult
		{
			public const string Success = "-1";
			public const string Failure = "0";
		}

		public static void Tweet(string text,GameObject gameObject,string methodName)
		{
			// With no UrlScheme singleton the call returns silently and no result message is sent.
			if(Singleton<UrlScheme>.Instance == null)return;
			UrlScheme.Open(TweetUrl,text,gameObject,methodName);
		}
	}
}
