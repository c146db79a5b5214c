/*
 * Enables this title button only when the stage with stageInfo.startStageId exists and is marked
 * shown; a click then opens the StageQuestSelect page with stageInfo as its argument.
 */
using UnityEngine;
using UnityEngine.UI;
using Daltavik.Database;

[RequireComponent(typeof(Button))]
public class TitleDifficultyButton : MonoBehaviour {

	public Sprite offImage;
	public StageQuestSelectController.StageQuestArguments stageInfo;

	void Start () {
		var startStages = DataService.instance.connection.Table<Daltavik.Database.Schema.MstStage> ()
			.Where (_ => _.stage_id == stageInfo.startStageId && _.is_show);
		
		Button button = GetComponent<Button> ();
		
		// Clears listeners added by script, so Start leaves at most one click handler.
		button.onClick.RemoveAllListeners ();
		// With no visible start stage the button gets the off image and no click handler.
		if (startStages.Count() == 0) {
			button.image.sprite = offImage;
		} else {
			button.onClick.AddListener(()=>{
				SoundManager.instance.PlaySE (SoundManager.SEData.Decide, 0);
				UIManager.instance.ShowPage ("StageQuestSelect", stageInfo);
			});
		}
	}
}
