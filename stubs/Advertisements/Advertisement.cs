// Stand-in for UnityEngine.Advertisements (ad service): Advertisement, plain: always ready, a show finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get { return true; } }
		public static bool isShowing { get; private set; }

		public static void Initialize(string gameId)
		{
		}

		public static bool IsReady(string placementId = null)
		{
			return !isShowing;
		}

		// The video "plays" at once and ends finished.
		public static void Show(string placementId = null, ShowOptions options = null)
		{
			Engine.Print("[ad] video " + (placementId ?? "default"));
			isShowing = true;
			try {
				if (options != null && options.resultCallback != null) {
					options.resultCallback(ShowResult.Finished);
				}
			} finally {
				isShowing = false;
			}
		}
	}
}
