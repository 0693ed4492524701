// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain ad service, ready once initialized; Show shows
// "ad: zone" and answers Finished through the ShowOptions' resultCallback at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished,
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		/// <summary>
		/// Always false: an ad ends as soon as it is shown.
		/// </summary>
		public static bool isShowing { get { return false; } }

		public static void Initialize(string appId, bool testMode)
		{
			Host.Show("ad", "initialize " + appId + (testMode ? " (test mode)" : string.Empty));
			isInitialized = true;
		}

		public static bool isReady()
		{
			return isInitialized;
		}

		internal static void Reset()
		{
			isInitialized = false;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Host.Show("ad", zoneId ?? "default zone");
			options.resultCallback(ShowResult.Finished);
		}
	}
}
