// Stand-in for VoxelBusters.NativePlugins (native sharing and toasts): shares printed and recorded, callbacks answered closed.
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public enum eShareResult
	{
		CLOSED
	}

	public enum eToastMessageLength
	{
		SHORT
	}

	public delegate void SharingCompletion(eShareResult result);

	public abstract class ShareComposer
	{
		public string Text;
		public bool screenShot;

		internal abstract string service { get; }

		public void AttachScreenShot()
		{
			screenShot = true;
		}
	}

	public class TwitterShareComposer : ShareComposer
	{
		internal override string service { get { return "twitter"; } }
	}

	public class FBShareComposer : ShareComposer
	{
		internal override string service { get { return "facebook"; } }
	}

	public class NativeSharing
	{
		// Every share shown, as "service: text" (tests read and clear it).
		public static readonly List<string> shares = new List<string>();

		public bool IsTwitterShareServiceAvailable()
		{
			return true;
		}

		public bool IsFBShareServiceAvailable()
		{
			return true;
		}

		public void ShowView(ShareComposer composer, SharingCompletion callback)
		{
			var line = composer.service + ": " + composer.Text;
			shares.Add(line);
			Engine.Print("[share] " + line + (composer.screenShot ? " (screenshot)" : ""));
			if (callback != null) {
				callback(eShareResult.CLOSED);
			}
		}
	}

	public class NativeUI
	{
		public void ShowToast(string message, eToastMessageLength length)
		{
			Engine.Print("[toast] " + message);
		}
	}

	public static class NPBinding
	{
		public static readonly NativeSharing Sharing = new NativeSharing();
		public static readonly NativeUI UI = new NativeUI();
	}
}
