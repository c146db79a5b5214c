// Stand-in for UnityEngine.SceneManagement (engine): scene loading through the Engine's registered builders, for running the scripts without Unity.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Loads at the end of the current frame.
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
	}
}
