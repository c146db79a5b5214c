/*
 * Maps a stage id to a difficulty by comparing it with the last Normal and Hard stage ids, in that
 * order.
 */
using Daltavik.Data;

public class DifficultyHelper {

	public static Difficulty GetDifficulty(int stageId){
		if (stageId <= StageQuestDataConstants.endNormalStageQuestData.stageId) {
			return Difficulty.Normal;
		}else if (stageId <= StageQuestDataConstants.endHardStageQuestData.stageId) {
			return Difficulty.Hard;
		}else{
			return Difficulty.Ex;
		}
	}
}
