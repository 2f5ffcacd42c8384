// Stand-in for Unity's engine (UnityEngine.SceneManagement): scene loads, done at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.pendingLoad = sceneName; }

		public static Scene GetActiveScene() => new Scene { name = EngineHost.activeScene };
	}
}
