// The Title scene's prompts on the way back from a battle: the review question, whose OK also opens the store
// address through the title page, and the sharing overlay of a band's total time.
using UnityEngine;
using static Player.Build;

namespace Player
{
	public static partial class TitleScene
	{
		static partial void AddPrompts(GameObject overlays)
		{
			var title = overlays.transform.parent.Find("Pages/Title").GetComponent<TitlePageController>();
			var review = Dialog("ConfirmDialog", overlays);
			review.text.text = "アプリのレビューを書いていただけませんか？";
			review.transform.Find("OK").GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener(title, "OnClickOkButton");

			var o = Node("Sharing", overlays, false);
			var sharing = o.AddComponent<SharingUIComponent>();
			sharing.messgae = Label("Message", o);
			sharing.twitter = Button("Twitter", o, sharing, "Share", 0);
			sharing.facebook = Button("Facebook", o, sharing, "Share", 1);
			Button("Close", o, sharing, "Close");
		}
	}
}
