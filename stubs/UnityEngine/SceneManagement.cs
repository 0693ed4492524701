// Stand-in for UnityEngine.SceneManagement.SceneManager: LoadScene runs the builder the host registered
// (Host.RegisterScene) at the end of the current frame, or at once between frames; shown as "scene: name".
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Host.LoadScene(sceneName);
		}
	}
}
