// Stand-in for UnityEngine.Application: the platform and folders the host set; Quit and OpenURL are shown.
namespace UnityEngine
{
	/// <summary>Unity's numbers.</summary>
	public enum RuntimePlatform
	{
		Android = 11,
		LinuxPlayer = 13,
	}

	public static class Application
	{
		public static bool isPlaying
		{
			get { return true; }
		}

		public static RuntimePlatform platform
		{
			get { return Host.Platform; }
		}

		public static string persistentDataPath
		{
			get { return Host.PersistentDataPath; }
		}

		public static string streamingAssetsPath
		{
			get { return Host.AssetsPath + "/StreamingAssets"; }
		}

		/// <summary>Shown as "quit: Application.Quit()".</summary>
		public static void Quit()
		{
			Host.Show("quit", "Application.Quit()");
		}

		/// <summary>Shown as "url: the url".</summary>
		public static void OpenURL(string url)
		{
			Host.Show("url", url);
		}
	}
}
