// Stand-in for UnityEngine.Screen: the size the host set (Host.ScreenWidth / ScreenHeight).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return Host.ScreenWidth; }
		}

		public static int height
		{
			get { return Host.ScreenHeight; }
		}
	}
}
