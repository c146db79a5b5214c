// Stand-in for VoxelBusters.NativePlugins (native sharing and toasts): shares printed, callbacks answered closed.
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
			// Only prints the share and answers CLOSED at once; the plugin shows the device's
			// share view and answers when it is left.
			Engine.Print("[share] " + composer.service + ": " + composer.Text + (composer.screenShot ? " (screenshot)" : ""));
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
