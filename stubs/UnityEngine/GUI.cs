// Stand-in for UnityEngine (engine, immediate GUI): GUI.Button answering the player's presses, nothing drawn, for running the scripts without Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly List<string> pressed = new List<string>();

		// Stand-in: the player presses the button with this label; the next OnGUI pass that draws it gets true once.
		public static void Press(string label)
		{
			pressed.Add(label);
		}

		internal static void ResetState()
		{
			pressed.Clear();
		}

		public static bool Button(Rect position, string text)
		{
			return pressed.Remove(text);
		}
	}
}
