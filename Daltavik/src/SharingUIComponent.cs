/*
 * Shows a congratulation overlay after a difficulty is completed, with the total time for that
 * difficulty and buttons to post it. Show plays a sound, and hides at once when it is given no
 * SharingArgument. Otherwise UpdateView picks the difficulty from the quest's stage and formats
 * the stored total time into a display message and into postMessage, which Share later sends.
 * Close hides the overlay and then runs the caller's next action.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using UnityEngine.UI;
using Daltavik.Database.Schema;

public class SharingUIComponent : MonoBehaviour, IOverlayUIContorller {

	public class SharingArgument {
		public MstQuest data;
		public System.Action next;
	}
	public Text messgae;
	public Button twitter;
	public Button facebook;
	private SharingArgument args;

	private string postMessage;


	/// <summary>
	/// Share takes an int, so the caller passes 0 for Twitter or 1 for Facebook.
	/// </summary>
	public enum ShareType : int {
		Twitter,
		Facebook
	}

	public void Show(object data) {
		this.args = data as SharingArgument;

		// 楽勝音
		SoundManager.instance.PlaySE(SoundManager.SEData.CardGet);

		if (this.args == null) {
			UIManager.instance.HideOverlay();
			return;
		}
		UpdateView();
	}

	void UpdateView() {
		var difficulty = DifficultyHelper.GetDifficulty(this.args.data.stage_id);
		string displayMessage = string.Empty;
		postMessage = string.Empty;
		string timeStr = string.Empty;
		// A difficulty outside these three cases leaves both messages empty.
		switch (difficulty) {
		case Difficulty.Normal:
			timeStr = GameUtils.toTimeFormat3(TotalTimeStore.instance.normalTotalTime);
			displayMessage = string.Format("{0}モードクリアおめでとう！！\n合計タイム: {1}", "Normal",timeStr);
			postMessage = string.Format("傭兵王{0}モードクリア！ Time: {1} #傭兵王", "Normal", timeStr);
			break;
		case Difficulty.Hard:
			timeStr = GameUtils.toTimeFormat3(TotalTimeStore.instance.hardTotalTime);
			displayMessage = string.Format("{0}モードクリアおめでとう！！\n合計タイム: {1}", "Hard",timeStr);
			postMessage = string.Format("傭兵王{0}モードクリア！ Time: {1} #傭兵王", "Hard", timeStr);
			break;
		case Difficulty.Ex:
			timeStr = GameUtils.toTimeFormat3(TotalTimeStore.instance.exTotalTime);
			displayMessage = string.Format("{0}モードクリアおめでとう！！\n合計タイム: {1}", "ExStage",timeStr);
			postMessage = string.Format("傭兵王{0}モードクリア！ Time: {1} #傭兵王", "ExStage", timeStr);
			break;
		}
		this.messgae.text = displayMessage;

		// Each button is hidden when its service is unavailable, and Share checks availability
		// again before posting.
		twitter.gameObject.SetActive(NPBinding.Sharing.IsTwitterShareServiceAvailable());
		facebook.gameObject.SetActive(NPBinding.Sharing.IsFBShareServiceAvailable());
	}

	public void Close() {
		UIManager.instance.HideOverlay();
		this.args.next();
	}

	public void Hide() {
	}

	public void Share(int type) {
		switch ((ShareType)type) {
		case ShareType.Twitter:
			// シェア可能か確認
			if (NPBinding.Sharing.IsTwitterShareServiceAvailable()) {
				var shareComposer = new TwitterShareComposer();
				shareComposer.Text = postMessage;
				shareComposer.AttachScreenShot();
				// シェア開始
				NPBinding.Sharing.ShowView(shareComposer, FinishSharing);
			}
			break;
		case ShareType.Facebook:
			// シェア可能か確認
			if (NPBinding.Sharing.IsFBShareServiceAvailable()) {
				var shareComposer = new FBShareComposer();
				shareComposer.Text = postMessage;
				shareComposer.AttachScreenShot();
				// シェア開始
				NPBinding.Sharing.ShowView(shareComposer, FinishSharing);
			}
			break;
		}
	}

	/// <summary>
	/// Shows the same toast whatever result value is passed in.
	/// </summary>
	private void FinishSharing(eShareResult res) {
		NPBinding.UI.ShowToast("投稿しました", eToastMessageLength.SHORT);
	}
}
