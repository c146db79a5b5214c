/*
 * Checks that opening the ranking from the title sends the normal band's total clear time to
 * LobiRankingAPIBridge.scores in whole milliseconds. A total is sent only when it differs from the
 * last one sent, and the list is printed afterwards. It also checks that an error status shows the
 * dialog and stops before any score is recorded or printed. Each test sets clear state straight
 * into m_quest and then drives the UI with Play.Do. The static scores dictionary is shared by all
 * tests, so each test empties it before and after.
 */
using System.Collections.Generic;
using Daltavik.Data;
using Kayac.Lobi.SDK;
using UnityEngine;
using Xunit;

namespace Daltavik.Tests
{
	public class RankingTests
	{
		/// <summary>
		/// Marks every quest whose stage_id lies in start..end inclusive as cleared with the same
		/// best time, so the band's total depends only on bestTime.
		/// </summary>
		static void ClearBand(StageQuestData start, StageQuestData end, float bestTime)
		{
			DataService.instance.connection.Execute("UPDATE m_quest SET clear_status = ?, best_time = ? WHERE stage_id BETWEEN ? AND ?",
				1, bestTime, start.stageId, end.stageId);
		}

		static long NormalTotalMilliseconds()
		{
			// The band total in seconds, read through the same model call the game uses, so the
			// expected score follows whatever the master data holds.
			var time = StageQuestDataModel.GetTotalTime(StageQuestDataConstants.startNormalStageQuestData.stageId, StageQuestDataConstants.endNormalStageQuestData.stageId);
			// Rounds rather than truncates, so a float total such as 241.9999 becomes 242000, not
			// 241999.
			return (long)System.Math.Round(time * 1000.0);
		}

		[Fact]
		public void AClearedBandsTotalIsSentOnceAndTheListShows()
		{
			LobiRankingAPIBridge.scores.Clear();
			try
			{
				Play.Start();
				// Nothing cleared: nothing is sent, the list still shows.
				Play.Do("tap Canvas/Pages/Title/Ranking", "wait 1");
				Assert.Empty(LobiRankingAPIBridge.scores);
				Assert.True(Play.Printed("[ranking] normal_total_time: (none)"));

				ClearBand(StageQuestDataConstants.startNormalStageQuestData, StageQuestDataConstants.endNormalStageQuestData, 30.25f);
				var total = NormalTotalMilliseconds();
				Play.Do("tap Canvas/Pages/Title/Ranking", "wait 1");
				// Exactly one score per distinct total: the first tap after clearing sends it
				// once.
				Assert.Equal(new List<long> { total }, LobiRankingAPIBridge.scores["normal_total_time"]);
				Assert.True(Play.Printed("[ranking] normal_total_time 1. " + total));
				// The hard band was never cleared, so no hard score key is created.
				Assert.False(LobiRankingAPIBridge.scores.ContainsKey("hard_total_time"));
				// The loading overlay is hidden again once the list has shown.
				Assert.False(Play.Find("Canvas").transform.Find("Loading").gameObject.activeSelf);

				// The same total is not sent again; a new one is.
				Play.Do("tap Canvas/Pages/Title/Ranking", "wait 1");
				Assert.Single(LobiRankingAPIBridge.scores["normal_total_time"]);
				// A best time of 20 instead of 30.25 lowers the total, so the next tap has a new
				// value to send.
				ClearBand(StageQuestDataConstants.startNormalStageQuestData, StageQuestDataConstants.endNormalStageQuestData, 20f);
				Play.Do("tap Canvas/Pages/Title/Ranking", "wait 1");
				Assert.Equal(new List<long> { total, NormalTotalMilliseconds() }, LobiRankingAPIBridge.scores["normal_total_time"]);
			}
			finally
			{
				// Runs even when an assert fails, so leftover scores can't leak into other tests.
				LobiRankingAPIBridge.scores.Clear();
			}
		}

		[Fact]
		public void AnErrorStatusShowsTheDialogAndStops()
		{
			LobiRankingAPIBridge.scores.Clear();
			try
			{
				Play.Start();
				// A negative total is a score the service can't take.
				ClearBand(StageQuestDataConstants.startNormalStageQuestData, StageQuestDataConstants.endNormalStageQuestData, -1f);
				// The hard band is valid, so the empty scores below show that processing stopped
				// at the first error.
				ClearBand(StageQuestDataConstants.startHardStageQuestData, StageQuestDataConstants.endHardStageQuestData, 30f);
				// Clears the log so the check below sees only output from this tap.
				Engine.lines.Clear();
				Play.Do("tap Canvas/Pages/Title/Ranking", "wait 1");

				Assert.Equal("Errorが発生しました.\nstatus_code: 400", Play.Text("Canvas/Overlays/Dialog/Text"));
				Assert.Empty(LobiRankingAPIBridge.scores);
				Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[ranking]"));
				// The pref still reads its default, so no total was stored under that key.
				Assert.Equal(-1f, PlayerPrefs.GetFloat("RANKING_normal_total_time", -1f));
			}
			finally
			{
				LobiRankingAPIBridge.scores.Clear();
			}
		}
	}
}
