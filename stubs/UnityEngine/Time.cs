// Stand-in for UnityEngine (engine): Time, advanced by Engine.Step (frame step times timeScale), for running the scripts without Unity.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
		// Simulated: the unscaled time the frame loop has run.
	}
}
