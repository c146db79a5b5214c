/*
 * Runs a battle's clock and outcome. Awake freezes the shared TimeControl until
 * OnFinishStartAnimation restarts it, and Update counts scaled battle time only between start and
 * finish. Finish runs only once: it works out the clear flags, writes a won quest back to m_quest
 * through SaveClear, and opens the Result page with the outcome.
 */
using UnityEngine;
using System.Linq;
using Daltavik.Database.Schema;
using Daltavik.VideoRecording;

/// <summary>
/// バトルの進行。開始演出の後に時間を動かし、勝敗でクエストを保存してリザルトを開く
/// </summary>
public class GameManager : MonoBehaviour {

	/// <summary>
	/// バトルが終わったか
	/// </summary>
	public bool hasFinish;
	/// <summary>
	/// バトルの経過時間
	/// </summary>
	public float time;

	bool hasStarted;

	void Awake () {
		// 開始演出が終わるまで時間を止める
		TimeControl.Instance.Stop();
	}

	void Start () {
		// クエストのBGM
		var gdm = FindObjectOfType<GameDataManager>();
		if (gdm != null && gdm.quest != null) {
			SoundManager.instance.PlayBGM((BGMData)gdm.quest.bgm);
		}
	}

	void Update () {
		if (hasStarted && !hasFinish) {
			// This is scaled time, so at double speed one real second adds 2, and while stopped it
			// adds 0.
			time += TimeControl.Instance.GetDeltaTime();
		}
	}

	public void OnFinishStartAnimation() {
		TimeControl.Instance.Restart();
		hasStarted = true;
		if (OptionData.GetVideoRecording()) {
			VideoRecording.instance.StartRecording();
		}
	}

	/// <summary>
	/// 敵の拠点が倒れた
	/// </summary>
	void OnGameClear() {
		Finish(true);
	}

	/// <summary>
	/// 自分の拠点が倒れた
	/// </summary>
	void OnGameOver() {
		Finish(false);
	}

	void Finish(bool isWin) {
		// A later call, for example when both bases fall, is ignored.
		if (hasFinish) {
			return;
		}
		hasFinish = true;
		TimeControl.Instance.Stop();

		var gdm = FindObjectOfType<GameDataManager>();
		MstQuest quest = null;
		if (gdm != null) {
			gdm.previousBattleStatus = isWin ? GameDataManager.BattleStatus.Win : GameDataManager.BattleStatus.Lose;
			quest = gdm.quest;
		}

		var status = ClearStatus.NotClear;
		if (isWin) {
			status = ClearStatus.Cleared;
			var baseLife = FindObjectOfType<PlayerController>().GetComponent<UnitLifeComponent>();
			// NoDamege is added only if the player's base still has full life, compared by >=
			// against maxLife.
			if (baseLife.GetLife() >= baseLife.maxLife) {
				status |= ClearStatus.NoDamege;
			}
			if (quest != null && time <= quest.target_time) {
				status |= ClearStatus.ClearTargetTime;
			}
		}

		bool notClearedBefore = false;
		if (quest != null) {
			var con = DataService.instance.connection;
			var row = con.Query<MstQuest>("SELECT * FROM m_quest WHERE stage_id = ? AND quest_id = ?", quest.stage_id, quest.quest_id).FirstOrDefault();
			// This is read from the stored row before SaveClear changes it, so a first clear still
			// shows the story. It is also true after a loss while the quest is uncleared.
			notClearedBefore = row != null && row.clear_status == 0;
			if (row != null && isWin) {
				SaveClear(con, quest, row, status);
			}
		}

		var data = new ResultUIComponent.ResultData();
		data.isWin = isWin;
		data.time = time;
		data.quest = quest;
		data.clearStatus = status;
		data.isShowStory = notClearedBefore;
		data.isShowRetry = !isWin;
		UIManager.instance.ShowPage("Result", data);
	}

	/// <summary>
	/// クリア状態とベストタイムを保存し、ステージの全クエストをクリアしたら次のステージを出す
	/// </summary>
	void SaveClear(SQLiteConnection con, MstQuest quest, MstQuest row, ClearStatus status) {
		// OR-ing keeps the flags won in earlier clears, so a replay can add flags but never remove
		// them.
		quest.clear_status = row.clear_status | (int)status;
		quest.best_time = Mathf.Min(row.best_time, time);
		con.Execute("UPDATE m_quest SET clear_status = ?, best_time = ? WHERE stage_id = ? AND quest_id = ?", quest.clear_status, quest.best_time, quest.stage_id, quest.quest_id);

		int notCleared = con.ExecuteScalar<int>("SELECT COUNT(*) FROM m_quest WHERE stage_id = ? AND clear_status = 0", quest.stage_id);
		if (notCleared == 0) {
			// This runs when no quest of this stage is left with status 0. The is_show = 0
			// condition keeps an already shown next stage from being flagged as new again.
			con.Execute("UPDATE m_stage SET is_show = 1, is_new = 1 WHERE stage_id = ? AND is_show = 0", quest.stage_id + 1);
		}
	}
}
