// Stand-in for the game-video recording service's bridges: capture state and frame count kept, posts recorded and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public class LobiPost
	{
		public string title;
		public string description;
		public long score;
		public string category;
		public int frames;
	}

	public static class LobiRec
	{
		public static bool capturing;
		public static bool paused;
		// Frames captured since the last start.
		public static int frames;
		// Every video posted (tests read and clear it).
		public static readonly List<LobiPost> posts = new List<LobiPost>();

		internal static string dismissObject;
		internal static string dismissMethod;

		public static void CameraPreRender()
		{
			if (capturing && !paused) {
				frames++;
			}
		}

		// Sends the message to the named object's method on the next frame, as a native answer arrives.
		internal static void Answer(string objectName, string method, string message)
		{
			Action send = null;
			send = () => {
				Engine.Updating -= send;
				var go = GameObject.Find(objectName);
				if (go != null) {
					go.SendMessage(method, message);
				}
			};
			Engine.Updating += send;
		}
	}

	public static class LobiRecBridge
	{
		public static void RegisterDismissingPostVideoViewNotification(string objectName, string method)
		{
			LobiRec.dismissObject = objectName;
			LobiRec.dismissMethod = method;
		}

		public static void SetMicEnable(bool enabled)
		{
		}

		public static void SetCapturePerFrame(int n)
		{
		}

		public static void StartCapturing()
		{
			LobiRec.capturing = true;
			LobiRec.paused = false;
			LobiRec.frames = 0;
			Engine.Print("[rec] start");
		}

		public static void PauseCapturing()
		{
			LobiRec.paused = true;
			Engine.Print("[rec] pause");
		}

		public static void ResumeCapturing()
		{
			LobiRec.paused = false;
			Engine.Print("[rec] resume");
		}

		public static void StopCapturing()
		{
			LobiRec.capturing = false;
			LobiRec.paused = false;
			Engine.Print("[rec] stop, " + LobiRec.frames + " frames");
		}

		public static bool IsCapturing()
		{
			return LobiRec.capturing;
		}

		public static bool IsSupported()
		{
			return true;
		}

		// Posts the last capture; the post view is then dismissed and the registered method told.
		public static void PresentLobiPost(string title, string description, long score, string category)
		{
			LobiRec.posts.Add(new LobiPost { title = title, description = description, score = score, category = category, frames = LobiRec.frames });
			Engine.Print("[post] " + title + " / " + description + " / " + score + " / " + category + " (" + LobiRec.frames + " frames)");
			if (LobiRec.dismissObject != null) {
				LobiRec.Answer(LobiRec.dismissObject, LobiRec.dismissMethod, "dismissed");
			}
		}

		public static void PresentLobiPlay()
		{
			if (LobiRec.posts.Count == 0) {
				Engine.Print("[video] (none)");
			}
			for (int i = 0; i < LobiRec.posts.Count; i++) {
				var p = LobiRec.posts[i];
				Engine.Print("[video] " + (i + 1) + ". " + p.title + " / " + p.description + " (" + p.frames + " frames)");
			}
		}
	}
}
