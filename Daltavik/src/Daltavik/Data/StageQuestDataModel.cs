/*
 * Reads and updates stage and quest rows through DataService.instance.connection: which stages to
 * list, which quests are visible, new-flags, clear state and total best time.
 * StageQuestDataConstants fixes where the normal, hard and EX quest lines start and end, as stage
 * and quest pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Daltavik.Database.Schema;
using Daltavik.Database;

namespace Daltavik.Data
{
	public class StageQuestData
	{
		public StageQuestData(int stageId, int questId)
		{
			this.stageId = stageId;
			this.questId = questId;
		}
		public int stageId { get; set;}
		public int questId { get; set;}
	}

	public static class StageQuestDataConstants
	{
		// 一般クエストでの開始点
		public static readonly StageQuestData startNormalStageQuestData = new StageQuestData(1, 1);
		// 一般クエストでの終了点
		public static readonly StageQuestData endNormalStageQuestData = new StageQuestData(8, 10);

		// 高難易度クエストでの開始点
		public static readonly StageQuestData startHardStageQuestData = new StageQuestData(9, 1);
		// 高難易度クエストでの終了点
		public static readonly StageQuestData endHardStageQuestData = new StageQuestData(16, 10);

		// EXクエストでの開始点
		public static readonly StageQuestData startExStageQuestData = new StageQuestData (17, 1);

		// EXクエストでの終了点
		public static readonly StageQuestData endExStageQuestData = new StageQuestData (21, 5);

		public static readonly StageQuestData reviewStageQuestData = new StageQuestData(3, 9);
	}
	public class StageQuestDataModel
	{
		
		/// <summary>
		/// 指定したシーンが出現適正かどうか
		/// </summary>
		/// <returns>ステージリスト</returns>
		public static List<MstStage> GetStages(StageQuestSelectController.StageQuestArguments data)
		{
			// Keeps only stages flagged is_show with ids in the inclusive range start to end; for
			// example, 9 to 16 gives the hard stages.
			int end = data.endStageId;
			var startStageId = data.startStageId;
			var stages = DataService.instance.connection.Table<MstStage>().Where(_ => (_.is_show && _.stage_id >= startStageId && _.stage_id <= end)).ToList ();
			return stages;
		}

		/// <summary>
		/// ステージ表示時に使用。
		/// </summary>
		public static void UpdateStageNewFlags()
		{
			var con = DataService.instance.connection;
			// Clears is_new on every stage that has it, writing each row back one at a time.
			var list = con.Table<MstStage> ().Where (_ => _.is_new).ToList ();
			list.ForEach (a => {
				a.is_new = false;
				con.InsertOrReplace(a);
			});
		}

		/// <summary>
		/// クエスト情報を取得
		/// </summary>
		/// <returns>クエストリスト</returns>
		public static List<MstQuest> GetQuests(MstStage stage)
		{
			// The result is the stage's cleared quests plus the lowest uncleared one, if any
			// remain, so quests 1-3 cleared and 4-10 not gives 1, 2, 3, 4.
			var clearQuests = DataService.instance.connection.Table<MstQuest>().Where(_ => (_.clear_status > 0 && _.stage_id == stage.stage_id)).ToList();
			var unclearedQuests= DataService.instance.connection.Query<MstQuest> ("SELECT * FROM m_quest WHERE clear_status == 0 AND stage_id = ?", stage.stage_id);

			if (unclearedQuests.Count > 0) {
				// The lowest uncleared quest is the next one, whatever order the rows come back in.
				clearQuests.Add (unclearedQuests.OrderBy (_ => _.quest_id).First ());
			}
			return clearQuests;
		}

		public static void UpdateQuestNewFlag(MstStage stage)
		{
			var con = DataService.instance.connection;
			// Same as UpdateStageNewFlags, but only for this stage's quests.
			var list = con.Table<MstQuest> ().Where (_ => (_.stage_id == stage.stage_id && _.is_new)).ToList ();
			list.ForEach (a => {
				a.is_new = false;
				con.InsertOrReplace(a);
			});
		}

		public static float GetTotalTime(int startStageId, int endStageId)
		{
			var con = DataService.instance.connection;
			// Sums best_time over cleared quests in stages start to end inclusive; uncleared
			// quests add nothing, so partial progress gives a partial total.
			var quests = con.Query<MstQuest>("SELECT * FROM m_quest WHERE stage_id >= ? AND stage_id <= ? AND clear_status != 0;", startStageId, endStageId);
			float time = quests.Sum(v => v.best_time);
			return time;
		}

		public static bool IsOpen(int stageId, int questId)
		{
			var con = DataService.instance.connection;
			var quest = con.Table<MstQuest>().Where(v => v.stage_id == stageId && v.quest_id == questId).ToList().FirstOrDefault();
			// A quest counts as open once its is_new is false.
			return !quest.is_new;
		}
		public static bool IsCleard(int stageId, int questId)
		{
			var con = DataService.instance.connection;
			var quest = con.Table<MstQuest>().Where(v => v.stage_id == stageId && v.quest_id == questId).ToList().FirstOrDefault();
			// Cleared means any nonzero clear_status.
			return quest.clear_status != 0;
		}
	}

}
