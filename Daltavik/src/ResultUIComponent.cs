/*
 * Shows the battle result page and drives what follows it. Show decides which reward cards are
 * earned, updates the win or lose view, draws and saves those cards into a queue, and fires the
 * Win or Lose animator trigger. Next then walks the queue: each card opens the GetCard overlay,
 * and that overlay's close callback, OnBackGetCard, either shows the next card, may open the video
 * ad page, or continues with NextAction. Once the queue is empty, NextAction offers a retry dialog
 * or calls MovePage, which loads the Story or Title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Daltavik.Database.Schema;
using UnityEngine.SceneManagement;
using Daltavik.Advertisements;
using Daltavik.VideoRecording;


public class ResultUIComponent : MonoBehaviour, IUIPageController {


	public class ResultData {
		public bool isWin;
		public float time;
		public MstQuest quest;
		public ClearStatus clearStatus;
		public bool isShowStory;
		public bool isShowRetry;
	}
	public Image Win;
	public Image Lose;
	public Text time;
	public Text targetTIme;
	public Button RestartButton;
	public GameObject Stars;
	public GameObject resultCanvas;
	public Button videoPostButton;
	private bool getQuestClearCard = false;
	private bool getTargetTimeClearCard = false;
	private Queue<GetCardUIComponent.GetCardData> GetCards;
	private ResultData resultData;

	public void Show(object data) {
		this.resultData = data as ResultData;
		this.resultCanvas.SetActive(true);

		getQuestClearCard = resultData.isWin && resultData.quest != null;
		// Requires both the NoDamege and ClearTargetTime bits. Example: Cleared|ClearTargetTime
		// without NoDamege gives false.
		getTargetTimeClearCard = (resultData.clearStatus & (ClearStatus.NoDamege | ClearStatus.ClearTargetTime)) == (ClearStatus.NoDamege | ClearStatus.ClearTargetTime);
		UpdateUI(resultData.isWin, resultData.time, resultData.quest, resultData.clearStatus);
		// Must run after both flags are set, because it reads them; it writes the database at
		// once, before any card is shown.
		SaveGetCardData();

		var animator = GetComponent<Animator>();
		if (animator != null) {
			string triggerName = resultData.isWin ? "Win" : "Lose";
			animator.SetTrigger(triggerName);
		}
	}

	public void Hide() {
	}

	public void OnBack() {
	}


	public void UpdateUI(bool isWin, float timeValue, MstQuest quest, ClearStatus status) {
		// 勝敗を表示
		Win.gameObject.SetActive(isWin);
		Lose.gameObject.SetActive(!isWin);
		time.gameObject.SetActive(isWin);
		RestartButton.gameObject.SetActive(!isWin);

		Stars.SetActive(isWin);
		targetTIme.gameObject.SetActive(isWin);

		// 動画パスが有効化チェック
		videoPostButton.gameObject.SetActive(VideoRecording.instance.IsCapturing() && quest != null);

		if (isWin) {
			if (quest != null) {
				targetTIme.text = "目標 " + quest.target_time.toTimeString();
				// Each of the three star children holds a toggle named Star1 to Star3, and a star
				// is made interactable when its matching status bit is set.
				Stars.transform.Children()[0].transform.FindChild("Star1").GetComponent<Toggle>().interactable = (status & ClearStatus.Cleared) != 0;
				Stars.transform.Children()[1].transform.FindChild("Star2").GetComponent<Toggle>().interactable = (status & ClearStatus.NoDamege) != 0;
				Stars.transform.Children()[2].transform.FindChild("Star3").GetComponent<Toggle>().interactable = (status & ClearStatus.ClearTargetTime) != 0;
			}

			time.text = "Time: " + GameUtils.toTimeFormat(timeValue);
		}
	}

	public void OnClickVideoPost() {
		if (OptionData.GetVideoRecording()) {
			if (VideoRecording.instance.IsCapturing()) {
				VideoRecording.instance.StopRecoding();
				var difficulty = DifficultyHelper.GetDifficulty(resultData.quest.stage_id);
				var quest = resultData.quest;
				VideoRecording.instance.PresentLobiPost(string.Format("傭兵王 {0} Stage{1}-{2} {3}", difficulty.ToString(),quest.stage_id, quest.quest_id, GameUtils.toTimeFormat(resultData.time), (long)resultData.time), GameUtils.toTimeFormat(resultData.time), (long)resultData.time, difficulty, resultData.quest.stage_id, (v) => {});
				// Hiding the button after posting stops the same recording from being posted
				// twice.
				videoPostButton.gameObject.SetActive(false);
			}
		}
	}

	public void Next() {
		// 動画保存を止める
		if (VideoRecording.instance.IsCapturing()) {
			VideoRecording.instance.StopRecoding();
		}

		// 決定音
		SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
		NextAction();
	}

	// 次の動作（カード取得など行う）
	private void NextAction() {
		// Without a quest no cards were queued, so the page moves on directly.
		if (resultData.quest == null) {
			MovePage();
			return;
		}

		// カード取得の表示を行う
		if (this.GetCards.Count > 0) {
			UIManager.instance.ShowOverlay("GetCard", this.GetCards.Dequeue());
		} else if (resultData.isShowRetry) {
			// リトライするかの選択肢を出す
			var args = new DialogOverlayComponent.DialogArguments() {
				text = "もう一度同じクエストを行いますか？",
				closeCallback = () => {
					MovePage();
				},
				callback = () => {
					// 決定音
					SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
					TimeControl.Instance.timeScale = 1;
					if (OptionData.GetVideoRecording()) {
						if (VideoRecording.instance.IsCapturing()) {
							VideoRecording.instance.StopRecoding();
						}
					}
					SceneManager.LoadScene("Card");
				}
			};
			UIManager.instance.ShowOverlay("ConfirmDialog", args);
		} else {
			MovePage();
		}
	}

	/// <summary>
	/// Its returned action is run by GetCardUIComponent.Close after that overlay hides.
	/// </summary>
	public System.Action OnBackGetCard() {
		if (this.GetCards.Count > 0) {
			return () => {
				UIManager.instance.ShowOverlay("GetCard", this.GetCards.Dequeue());
			};
		}

		bool allStarsCleared = (resultData.clearStatus & ClearStatus.Cleared) != 0 &&
						   (resultData.clearStatus & ClearStatus.NoDamege) != 0 && (resultData.clearStatus & ClearStatus.ClearTargetTime) != 0;

		if (VideoAdvertisement.IsRewardVideoReady()) {
			// VIDEOAD works as a skip counter. Example: a stored 2 becomes 1 and the ad is
			// skipped. At 0 or below with all stars earned, the ad page opens and the counter
			// resets to Random.Range(0, 5), which is 0 to 4. The counter drops on every close
			// while a video is ready, so it can go negative.
			int value = PlayerPrefs.GetInt("VIDEOAD", 0);
			if (value <= 0 && allStarsCleared) {
				// ON
				UIManager.instance.HideOverlay();
				var args = new VideoAdUIController.VideoAdUIArgument();
				args.quest = resultData.quest;
				args.instance = this;
				// Returning null here leaves Close with nothing to run; the VideoAd page continues
				// the flow through Next.
				UIManager.instance.ShowPage("VideoAd", args);
				PlayerPrefs.SetInt("VIDEOAD", Random.Range(0, 5));
			} else {
				value--;
				// OFF
				PlayerPrefs.SetInt("VIDEOAD", value);
				return () => { NextAction(); };
			}
		} else {
			return () => { NextAction(); };
		}

		return null;
	}

	private void SaveGetCardData() {
		// The queue is rebuilt on each Show; the quest-clear card comes before the target-time
		// card.
		var queue = new Queue<GetCardUIComponent.GetCardData>();
		this.GetCards = queue;

		// クリア時に引くカード
		if (getQuestClearCard) {
			GameUtils.GetCardData getData = GameUtils.GetCardByRandom(resultData.quest.quest_clear_get_card_data_id);

			var dataCard = GetCardUIComponent.GetCardData.CreateGetCardDataAndSave(getData, "クリア報酬！", () => OnBackGetCard());
			queue.Enqueue(dataCard);
		}

		// 時間目標クリア時のカード
		if (getTargetTimeClearCard) {
			GameUtils.GetCardData getData = GameUtils.GetCardByRandom(resultData.quest.clear_target_time_get_card_data_id);
			var dataCard = GetCardUIComponent.GetCardData.CreateGetCardDataAndSave(getData, "★★★クリア報酬！", () => OnBackGetCard());
			queue.Enqueue(dataCard);
		}
	}

	public void MovePage() {
		GameDataManager manager = GameObject.FindGameObjectWithTag("GameDataManager").GetComponent<GameDataManager>();
		manager.showQuestSelectd = true;
		Time.timeScale = 1.0f;
		string sceneName = "Title";
		// A story plays only when a quest exists, the quest or the option asks for it, and the
		// matching win_story or lose_story is non-empty; otherwise the Title scene loads.
		bool showStory = resultData.quest != null && (resultData.isShowStory || OptionData.GetAlwaysShowStory());
		if (showStory && resultData.isWin && !string.IsNullOrEmpty(resultData.quest.win_story)) {
			manager.storyFile = resultData.quest.win_story;
			manager.moveType = Daltavik.Story.MoveType.Title;
			sceneName = "Story";
		} else if (showStory && !resultData.isWin && !string.IsNullOrEmpty(resultData.quest.lose_story)) {
			manager.storyFile = resultData.quest.lose_story;
			manager.moveType = Daltavik.Story.MoveType.Title;
			sceneName = "Story";
		}
		SceneManager.LoadScene(sceneName);
	}

}
