/*
 * Runs the stage and quest select page. Show builds one button per stage. Clicking a stage fills
 * the quest list and swaps the two views, and clicking a quest stores it in GameDataManager and
 * loads either the Story or the Card scene. The New flags on stages and quests are cleared in the
 * database as soon as they are shown, so each badge appears once. While the page exists, a
 * repeating UniRx subscription keeps the video ad button's state and click handler up to date.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Daltavik.Data;
using UniRx;

public class StageQuestSelectController : MonoBehaviour,IUIPageController {

	public GameObject stagePrefab;
	public GameObject questPrefab;

	public GameObject stageContent;
	public GameObject questContent;

	public GameObject stageScrollUp;
	public GameObject stageScrollDown;
	public GameObject questScrollUp;
	public GameObject questScrollDown;


	public GameObject tapPrefab;

	GameObject questView;
	GameObject stageView;
	/// <summary>
	/// Holds the polling subscription so a later Show can dispose it before starting a new one.
	/// </summary>
	System.IDisposable videoAdCheck;

	public Button VideoAdButton;

	/// <summary>
	/// Index 0 is the sprite for the ready state and index 1 the sprite for the error state, so at
	/// least two entries are needed.
	/// </summary>
	public List<Sprite> videoAdImageList;


	public BGMData bgm;

	[System.Serializable]
	public class StageQuestArguments{
		public int startStageId;
		public int endStageId;
	}
	
	public void Show(object data){
		SoundManager.instance.PlayBGM (bgm, false, true);
		// Both views are found by name once and then cached. They must be active in the scene at
		// that moment, because GameObject.Find skips inactive objects.
		if (stageView == null) {
			stageView = GameObject.Find ("StageSelect");
			questView = GameObject.Find ("QuestSelect");
		}
		// Removes the buttons from the previous Show before rebuilding.
		stageContent.transform.Children ().ForEach (a => Destroy (a));
		
		var arg = data as StageQuestArguments;
	
		// GetStages receives arg as given; data that is not StageQuestArguments arrives as null.
		var stageList = StageQuestDataModel.GetStages(arg);
	
		stageList.ForEach (_ => {
			var stageObj = Instantiate(stagePrefab);
			stageObj.transform.SetParent(stageContent.transform,false);
			
			stageObj.transform.FindChild("Name").GetComponent<Text>().text = _.name;
			stageObj.transform.FindChild("Image").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Textures/" + _.image);
			stageObj.transform.FindChild("New").GetComponent<Image>().enabled = _.is_new;
			// The badge is shown from the value read before this reset, then the cleared flag is
			// written back.
			if(_.is_new){
				_.is_new = false;
				DataService.instance.connection.Update(_);
			}
			stageObj.GetComponent<Button>().onClick.AddListener(()=>{
				SoundManager.instance.PlaySE(SoundManager.SEData.Decide, 0);
				ShowQuestSelect( StageQuestDataModel.GetQuests(_));
			});
		});

		// When stage 1 is the only stage, a tap hint is added and the layout is tightened so the
		// hint sits close to the button.
		if (stageList.Count == 1 && stageList [0].stage_id == 1) {
			var tap = Instantiate (tapPrefab);
			tap.transform.SetParent (stageContent.transform,false);
			var stageVertical = stageContent.GetComponent<VerticalLayoutGroup> ();
			stageVertical.spacing = -30;
			stageVertical.padding.bottom = -45;
			stageVertical.padding.top = 0;
		}

		stageView.SetActive (true);
		questView.SetActive (false);
		// Normalized position 0 puts the list at its bottom edge.
		GameObject.Find("StageSelect").GetComponent<ScrollRect>().verticalNormalizedPosition = 0;

		// Every 30 frames the video ad button state is checked again, until this object is
		// destroyed or the next Show replaces the check.
		if (videoAdCheck != null) {
			videoAdCheck.Dispose();
		}
		// Skip(30).FirstOrDefault() completes on the 31st update, and RepeatUntilDestroy
		// resubscribes, so the check repeats until this GameObject is destroyed.
		videoAdCheck = Observable.EveryUpdate()
			.Skip(30)
			.FirstOrDefault()
			.RepeatUntilDestroy(gameObject)
			.Subscribe(v=>{
				CheckVideoAdvertisementStatus();
			});

		// Runs once now so the button is correct before the first polled check.
		CheckVideoAdvertisementStatus ();
	}

	public void Hide(){
	}

	#region IUIPageExitCancelable implementation

	public void OnBack ()
	{
		SoundManager.instance.PlayBGM (bgm, false, true);
	}

	#endregion

	/// <summary>
	/// Sets the video ad button from the three VideoAdvertisement checks. Listeners are cleared
	/// first so repeated polls do not stack click handlers.
	/// </summary>
	void CheckVideoAdvertisementStatus(){

		var ShowErrorMsg = new System.Action (() => {
			var errormsg = "再生できる動画が無いか、ネットワークに接続できません。\nしばらく待っても解決しない場合、アプリを再起動して下さい。";
			VideoAdButton.interactable = true;
			VideoAdButton.image.sprite = videoAdImageList [1];
			// The click handler tests the checks in order and shows the message for the first one
			// that fails.
			VideoAdButton.onClick.AddListener (() => {
				var msg = string.Empty;
				if(!Daltavik.Advertisements.VideoAdvertisement.IsSupported()){
					msg = "動画広告のサポート対象外です。";
				}else if(!Daltavik.Advertisements.VideoAdvertisement.IsRewardVideoReady()){
					msg = errormsg;
				}else if(!Daltavik.Advertisements.VideoAdvertisement.IsInitialized()){
					msg = errormsg;
				}else{
					msg = "動画広告は利用できません。";
				}
				UIManager.instance.ShowDialog (msg);
			});
		});

		try{
			VideoAdButton.onClick.RemoveAllListeners ();
			// When all three checks pass, the button shows sprite 0 and is made non-interactable.
			if (Daltavik.Advertisements.VideoAdvertisement.IsSupported () && 
			    Daltavik.Advertisements.VideoAdvertisement.IsInitialized () && 
			    Daltavik.Advertisements.VideoAdvertisement.IsRewardVideoReady ()) {
				VideoAdButton.interactable = false;
				VideoAdButton.image.sprite = videoAdImageList [0];
			}else{
				ShowErrorMsg();
			}
		}catch {
			ShowErrorMsg();
		}
	}

	/// <summary>
	/// Rebuilds the quest list for one stage and then switches from the stage view to the quest
	/// view.
	/// </summary>
	void ShowQuestSelect(List<Daltavik.Database.Schema.MstQuest> list){
		
		questContent.transform.Children ().ForEach (a => Destroy (a));
		list.ForEach (_ => {
			var questObj = Instantiate(questPrefab);
			questObj.transform.SetParent(questContent.transform,false);
			
			questObj.transform.FindChild("Name").GetComponent<Text>().text = _.name;
			questObj.transform.FindChild("Icon").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("Textures/" + _.image);
			questObj.transform.FindChild("BestTime").GetComponent<Text>().text = _.best_time.toTimeString();
			questObj.transform.FindChild("Time").GetComponent<Text>().text = _.target_time.toTimeString();
			questObj.transform.FindChild("NewIcon").GetComponent<Image>().enabled = _.is_new;
			if(_.is_new){
				_.is_new = false;
				// Quests are written with InsertOrReplace, while stages are written with Update.
				DataService.instance.connection.InsertOrReplace(_);
			}
			// clear_status is a ClearStatus bit mask: each of the three bits enables its star.
			questObj.transform.FindChild ("Stars").Children () [0].GetComponent<Toggle> ().interactable = (_.clear_status & (int)Daltavik.Database.Schema.ClearStatus.Cleared) != 0;
			questObj.transform.FindChild ("Stars").Children () [1].GetComponent<Toggle> ().interactable = (_.clear_status & (int)Daltavik.Database.Schema.ClearStatus.NoDamege) != 0;
			questObj.transform.FindChild ("Stars").Children () [2].GetComponent<Toggle> ().interactable = (_.clear_status & (int)Daltavik.Database.Schema.ClearStatus.ClearTargetTime) != 0;
			
			questObj.GetComponent<Button>().onClick.AddListener(()=>{
				SoundManager.instance.PlaySE(SoundManager.SEData.Decide, 0);
				var gameDataManager = GameObject.FindGameObjectWithTag("GameDataManager").GetComponent<GameDataManager>(); 
				// The chosen quest and its start story are handed to the next scene through
				// GameDataManager.
				gameDataManager.quest = _;
				gameDataManager.storyFile = _.start_story;

				// The start story plays on a first clear attempt or when the story is always shown;
				// otherwise the battle loads directly.
				var isFirst = _.clear_status == 0;
				var showStory = OptionData.GetAlwaysShowStory();
				// A quest with no start story always goes straight to Card.
				if(!string.IsNullOrEmpty(_.start_story) && (isFirst || showStory)){
					FindObjectOfType<GameDataManager>().moveType = Daltavik.Story.MoveType.Battle;
					Application.LoadLevel("Story");
				}else{
					Application.LoadLevel("Card");
				}


			});
		});
		
		
		
		stageView.SetActive (false);
		questView.SetActive (true);

		GameObject.Find("QuestSelect").GetComponent<ScrollRect>().verticalNormalizedPosition = 0;

	}

	public void OnClickBack(){
		SoundManager.instance.PlaySE(SoundManager.SEData.Cancel, 0);
		// From the quest view, Back returns to the stage list. From the stage view, it leaves the
		// page.
		if (questView.activeSelf) {
			questView.SetActive (false);
			stageView.SetActive (true);
		}else{
			UIManager.instance.Back ();
		}
	}

	public void OnStageViewScrollChanged(Vector2 pos){
		// Each arrow is hidden only near one end. For example, y = 0.05 hides the up arrow, y =
		// 0.95 hides the down arrow, and y = 0.5 shows both.
		stageScrollUp.SetActive (pos.y > 0.1);
		stageScrollDown.SetActive (pos.y < 0.9);
	}
	public void OnQuestViewScrollChanged(Vector2 pos){
		questScrollUp.SetActive (pos.y > 0.1);
		questScrollDown.SetActive (pos.y < 0.9);

	}
	

}
