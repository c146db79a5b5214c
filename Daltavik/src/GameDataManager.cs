/*
 * Singleton that carries state between scenes: owned card IDs, the story file and the scene that
 * follows it, unlocked question IDs, the chosen quest, whether to reopen quest selection on the
 * title, and the last battle result.
 */
using UnityEngine;
using System.Collections.Generic;
using Daltavik.Story;
using Daltavik.Data;
using Daltavik.Database.Schema;

public class GameDataManager : SingletonMonoBehavibour<GameDataManager> {

	/// <summary>
	/// Unit ID constants from 0 to 4, and the default card list holds all five.
	/// </summary>
	public class UnitID {
		public readonly static int Soldier = 0;
		public readonly static int MagicWorrior = 1;
		public readonly static int MagicSword = 2;
		public readonly static int Knight = 3;
		public readonly static int Pikeman = 4;
	}
	/// <summary>
	/// Card label constants from 0 to 4, numbered apart from UnitID.
	/// </summary>
	public class CardLabel {
		public readonly static int Fire = 0;
		public readonly static int Water = 1;
		public readonly static int Wind = 2;
		public readonly static int Earth = 3;
		public readonly static int Soldier = 4;
	}
	/// <summary>
	/// 所持カードIDリスト
	/// </summary>
	public List<int> myCards = new List<int>() { UnitID.Soldier, UnitID.MagicWorrior, UnitID.MagicSword, UnitID.Knight, UnitID.Pikeman };
	/// <summary>
	/// ストーリーのファイル名
	/// </summary>
	[HideInInspector]public string storyFile;
	/// <summary>
	/// ストーリー後の遷移先
	/// </summary>
	[HideInInspector]public MoveType moveType = MoveType.Title;
	/// <summary>
	/// 解放された問題のID
	/// </summary>
	public List<int> liberatedQuestions = new List<int>() { QuestionData.GetInstance().GetFirstQuestionID()};

	public enum BattleStatus { None, Win, Lose }
	/// <summary>
	/// 選択したクエスト
	/// </summary>
	[HideInInspector]public MstQuest quest;
	/// <summary>
	/// タイトルに戻った時にクエスト選択を開く
	/// </summary>
	[HideInInspector]public bool showQuestSelectd;
	/// <summary>
	/// 直前のバトルの結果
	/// </summary>
	[HideInInspector]public BattleStatus previousBattleStatus = BattleStatus.None;

	/// <summary>
	/// True only when a quest is selected and both its stage_id and quest_id match the data, and
	/// false when no quest is set.
	/// </summary>
	public bool IsSameQuest(StageQuestData data) {
		return quest != null && quest.stage_id == data.stageId && quest.quest_id == data.questId;
	}
}
