// Stand-in for UnityEngine (engine): Application, RuntimePlatform and NetworkReachability, plain, for running the scripts without Unity.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer,
		IPhonePlayer,
		Android
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		// Android unless DALTAVIK_PLATFORM names another value.
		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform p;
				var name = Environment.GetEnvironmentVariable("DALTAVIK_PLATFORM");
				return !string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out p) ? p : RuntimePlatform.Android;
			}
		}

		// The checkout's Daltavik folder, found upward from the current folder or the program's folder.
		public static string dataPath
		{
			get
			{
				foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
					for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
						if (Directory.Exists(Path.Combine(dir.FullName, "Daltavik", "src"))) {
							return Path.Combine(dir.FullName, "Daltavik");
						}
					}
				}
				return Path.GetFullPath("Daltavik");
			}
		}

		// DALTAVIK_DATA, else ./save; read each time so tests can switch it.
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("DALTAVIK_DATA");
				dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string bundleIdentifier { get { return "com.example.daltavik"; } }

		// The player's network on/off switches this.
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static void ResetState()
		{
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static void OpenURL(string url)
		{
			Engine.Print("[url] " + url);
		}

		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}
	}
}
