// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): LoadScene takes effect
// at the end of the frame and replaces every object that was not kept with DontDestroyOnLoad.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		/// <summary>The scene's top objects (not those kept across loads).</summary>
		public GameObject[] GetRootGameObjects()
		{
			return System.Linq.Enumerable.ToArray(StandIn.Engine.SceneRoots);
		}
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			StandIn.Engine.RequestScene(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = StandIn.Engine.ActiveScene };
		}
	}
}
