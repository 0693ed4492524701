// Stand-in for UnityEngine.Debug: the log is shown as "log: message" (errors "log: Error: message").
namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return Host.IsDebugBuild; }
		}

		public static void Log(object message)
		{
			Host.Show("log", Text(message));
		}

		public static void LogError(object message)
		{
			Host.Show("log", "Error: " + Text(message));
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
