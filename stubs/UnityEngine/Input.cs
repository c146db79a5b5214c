// Stand-in for UnityEngine (engine): Input and Touch, with touches injected by the player, for running the scripts without Unity.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		// A new press is "down" in the first frame that reads input after it appears.
		static bool pressPending;
		static int pressFrame = -1;

		// Stand-in: the player sets the fingers now on the screen (none to lift them).
		public static void SetTouches(params Touch[] t)
		{
			t = t ?? new Touch[0];
			if (current.Length == 0 && t.Length > 0) {
				pressPending = true;
				pressFrame = -1;
			}
			current = t;
		}

		internal static void ResetState()
		{
			current = new Touch[0];
			pressPending = false;
			pressFrame = -1;
		}

		public static bool touchSupported { get { return true; } }

		public static int touchCount { get { return current.Length; } }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		// Button 0 follows the first finger.
		public static bool GetMouseButtonDown(int button)
		{
			if (button != 0) {
				return false;
			}
			if (pressPending) {
				pressPending = false;
				pressFrame = Time.frameCount;
			}
			return pressFrame == Time.frameCount;
		}
	}
}
