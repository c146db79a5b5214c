/*
 * Handles the pause overlay buttons. Quit and Restart reset the time scale to 1, stop any active
 * recording and load another scene; Quit also tells the data manager to show quest selection,
 * clears the previous battle status, and asks for ad calculation again. Close resumes time, hides
 * the overlay and resumes recording rather than stopping it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Daltavik.Advertisements;
using Daltavik.VideoRecording;

public class PauseMenuComponent : MonoBehaviour, IOverlayUIContorller {

	public void Show(object data) {
	}

	public void Hide() {
	}

	public void OnClickQuit() {
		SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
		TimeControl.Instance.timeScale = 1;
		GameObject.FindGameObjectWithTag("GameDataManager").GetComponent<GameDataManager>().showQuestSelectd = true;
		GameObject.FindGameObjectWithTag("GameDataManager").GetComponent<GameDataManager>().previousBattleStatus = GameDataManager.BattleStatus.None;
		// 広告計算を再度行う
		InterstitialAdvertisement.instance.IsNeedCalculateQuitAdvertisements = true;

		// Recording is touched only when the option is on and a capture is in progress.
		if (OptionData.GetVideoRecording()) {
			if (VideoRecording.instance.IsCapturing()) {
				VideoRecording.instance.StopRecoding();
			}
		}

		SceneManager.LoadScene("Title");
	}

	public void OnClickRestart() {
		SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
		TimeControl.Instance.timeScale = 1;
		if (OptionData.GetVideoRecording()) {
			if (VideoRecording.instance.IsCapturing()) {
				VideoRecording.instance.StopRecoding();
			}
		}
		SceneManager.LoadScene("Card");
	}

	public void OnClickClose() {
		SoundManager.instance.PlaySE(SoundManager.SEData.Cancel);
		TimeControl.Instance.Restart();
		UIManager.instance.HideOverlay();

		if (OptionData.GetVideoRecording()) {
			if (VideoRecording.instance.IsCapturing()) {
				VideoRecording.instance.ResumeRecording();
			}
		}
	}
}
