/*
 * Runs the reward video page that ResultUIComponent opens. ShowVideoAd mutes the background music,
 * plays a reward video and restores the volume afterwards. A finished video draws a card, saves it
 * and shows it in the GetCard overlay; any other outcome shows an error dialog. Both paths, and
 * OnNext, hand control back by calling Next on the originating ResultUIComponent.
 */
using UnityEngine;
using UnityEngine.UI;
using Daltavik.Advertisements;
using Daltavik.Database.Schema;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class VideoAdUIController : MonoBehaviour, IUIPageController {

	public class VideoAdUIArgument {
		public MstQuest quest;
		public ResultUIComponent instance;
	}
	public Button button;

	private VideoAdUIArgument arg;

	public void Show(object data) {
		this.arg = data as VideoAdUIArgument;
	}

	public void Hide() {
	}

	public void OnClickShowVideo() {
		ShowVideoAd();
	}

	public void OnBack() {
	}

	/// <summary>
	/// Used as the card overlay's onBack factory; it returns null because Next itself continues the
	/// flow.
	/// </summary>
	public System.Action OnBackCardGet() {
		this.arg.instance.Next();
		return null;
	}

	public void OnNext() {
		arg.instance.Next();
	}


	public void ShowVideoAd() {
		// 動画広告が見れたので、動画広告
		if (VideoAdvertisement.IsRewardVideoReady()) {
			// Button stays disabled once a video plays, to prevent repeated rewards.
			button.interactable = false;
			SoundManager.instance.SetBGMVolume(0.0f);
			// リワード動画を再生する
			VideoAdvertisement.ShowRewardVideo((ShowResult a) => {
				// BGM再度開始
				SoundManager.instance.SetBGMVolume(OptionData.GetBGMVolume());
				if (a == ShowResult.Finished) {
					GameUtils.GetCardData card = null;
					// Draws again until GetCardByRandom returns a card.
					while (card == null) {
						card = GameUtils.GetCardByRandom(this.arg.quest.video_ads_get_card_data_id);
					}
					// Passing true for isVideo makes the card overlay offer its share buttons.
					var carddata = GetCardUIComponent.GetCardData.CreateGetCardDataAndSave(card, "動画広告報酬！", () => OnBackCardGet(), true);
					UIManager.instance.ShowOverlay("GetCard", carddata);
				} else {
					UIManager.instance.ShowDialog("エラーが発生したため、カードを取得できませんでした。", () => { this.arg.instance.Next(); });
				}
			});
		}
	}
}
