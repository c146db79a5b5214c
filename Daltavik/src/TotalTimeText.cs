/*
 * Shows the total clear time for one difficulty, and only after that difficulty's last stage quest
 * is cleared. Start asks TotalTimeStore to recompute the total for the selected difficulty, then
 * UpdateText reads it and formats it.
 */
using UnityEngine;
using UnityEngine.UI;
using Daltavik.Data;

[RequireComponent(typeof(Text))]
public class TotalTimeText : MonoBehaviour {
	public Difficulty difficulty;

	void Start(){

		if (difficulty == Difficulty.Normal) {
			TotalTimeStore.instance.UpdateNormalTotalTime();
		}

		if (difficulty == Difficulty.Hard) {
			TotalTimeStore.instance.UpdateHardTotalTime();
		}

		if (difficulty == Difficulty.Ex) {
			TotalTimeStore.instance.UpdateExTotalTime();
		}
		UpdateText ();
	}

	/// <summary>
	/// The total is read only if the difficulty's end stage and quest are cleared. Otherwise time
	/// stays 0 and the whole GameObject is deactivated.
	/// </summary>
	void UpdateText(){
		bool isCleared = false;
		StageQuestData data;



		float time = 0;
		switch (this.difficulty) {
		case Difficulty.Normal:
			data = StageQuestDataConstants.endNormalStageQuestData;
			isCleared = StageQuestDataModel.IsCleard(data.stageId , data.questId);
			if(isCleared){
				time = TotalTimeStore.instance.normalTotalTime;
			}

			break;

		case Difficulty.Hard:
			data = StageQuestDataConstants.endHardStageQuestData;
			isCleared = StageQuestDataModel.IsCleard(data.stageId , data.questId);
			if(isCleared){
				time = TotalTimeStore.instance.hardTotalTime;
			}

			break;

		case Difficulty.Ex:
			data = StageQuestDataConstants.endExStageQuestData;
			isCleared = StageQuestDataModel.IsCleard(data.stageId , data.questId);
			if(isCleared){
				time = TotalTimeStore.instance.exTotalTime;
			}
			break;
		}
		gameObject.SetActive (isCleared);
		GetComponent<Text> ().text = GameUtils.toTimeFormat3 (time);

	}

	/// <summary>
	/// Switches the difficulty and redraws. It does not ask TotalTimeStore to recompute, so it
	/// shows the total as stored for that difficulty.
	/// </summary>
	public void ChangeDifficulty(Difficulty type){
		difficulty = type;
		UpdateText ();
	}
}
