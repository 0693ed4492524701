// Stand-in for UnityEngine.Time: the host's frames set it (Host.Step).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }

		/// <summary>The sum of the frames' deltaTime, as the host runs them.</summary>
		public static float realtimeSinceStartup { get; private set; }

		/// <summary>Frames stepped since the reset (coroutines count with it).</summary>
		internal static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = dt;
			realtimeSinceStartup += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = realtimeSinceStartup = 0;
			frameCount = 0;
		}
	}
}
