/*
 * Tests the stage and quest select pages reached through the title's Normal button. It covers
 * which stages are listed, the New marks and how showing them clears is_new, each quest's best and
 * target times and stars, the tap hint, and when a start story plays. It also checks that a
 * version upgrade replaces the database but keeps the user's rows and progress. Tests edit
 * m_stage, m_quest and the user tables through DataService.instance.connection, then read the UI
 * back. Small helpers list a content node's children and read their texts and star toggles.
 * StoryTests also uses CardAsked to confirm that a flow led to the battle scene.
 */
using System.IO;
using System.Linq;
using Daltavik.Database.Schema;
using Daltavik.Story;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Daltavik.Tests
{
	public class StageQuestSelectTests
	{
		const string Page = "Canvas/Pages/StageQuestSelect/";

		/// <summary>
		/// The content node's direct children in hierarchy order, which is the order the items are
		/// listed in.
		/// </summary>
		static Transform[] Items(string content)
		{
			return Play.Find(Page + content).transform.Cast<Transform>().ToArray();
		}

		static string Text(Transform item, string child)
		{
			return item.Find(child).GetComponent<Text>().text;
		}

		/// <summary>
		/// One entry per child of Stars, true where that star's toggle is interactable.
		/// </summary>
		static bool[] Stars(Transform quest)
		{
			return quest.Find("Stars").Cast<Transform>().Select(s => s.GetComponent<Toggle>().interactable).ToArray();
		}

		/// <summary>
		/// The load of Card was asked for and happened: the battle scene is the active one.
		/// </summary>
		public static bool CardAsked()
		{
			return Engine.activeScene == "Card";
		}

		[Fact]
		public void ABandListsItsShownStagesAndAStageItsClearedQuestsAndTheNext()
		{
			Play.Start();
			var con = DataService.instance.connection;
			// Shows stages 2 and 9; the list below holds only stages 1 and 2, so stage 9 is not
			// part of this band.
			con.Execute("UPDATE m_stage SET is_show = ? WHERE stage_id IN (?, ?)", 1, 2, 9);
			// Quest 1-1 gets clear_status 5, a best time of 65.5 s and is_new off; quest 1-2 keeps
			// its defaults.
			con.Execute("UPDATE m_quest SET clear_status = ?, best_time = ?, is_new = ? WHERE stage_id = ? AND quest_id = ?", 5, 65.5, 0, 1, 1);
			Play.Do("tap Canvas/Pages/Title/Normal");

			var stages = Items("StageSelect/Content");
			Assert.Equal(new[] { "Stage 1", "Stage 2" }, stages.Select(s => Text(s, "Name")));
			Assert.All(stages, s => Assert.True(s.Find("New").GetComponent<Image>().enabled));
			// Listing the stages cleared is_new in the database even though the marks were shown
			// this once.
			Assert.Equal(0, con.ExecuteScalar<int>("SELECT COUNT(*) FROM m_stage WHERE is_new = ? AND stage_id IN (?, ?)", 1, 1, 2));

			// Tapping the first stage swaps the stage list for that stage's quests.
			Play.Do("tap " + Page + "StageSelect/Content/Stage(Clone)");
			Assert.Null(GameObject.Find("StageSelect"));
			var quests = Items("QuestSelect/Content");
			Assert.Equal(new[] { "Quest 1-1", "Quest 1-2" }, quests.Select(q => Text(q, "Name")));
			// Times use minutes'seconds"hundredths: 65.5 s gives 01'05"50.
			Assert.Equal("01'05\"50", Text(quests[0], "BestTime"));
			Assert.Equal("00'00\"00", Text(quests[1], "BestTime"));
			// The target time of 120 s shows as 02'00"00.
			Assert.Equal("02'00\"00", Text(quests[0], "Time"));
			// clear_status 5 lights the first and third stars; quest 1-2, never cleared, lights
			// none.
			Assert.Equal(new[] { true, false, true }, Stars(quests[0]));
			Assert.Equal(new[] { false, false, false }, Stars(quests[1]));
			Assert.False(quests[0].Find("NewIcon").GetComponent<Image>().enabled);
			Assert.True(quests[1].Find("NewIcon").GetComponent<Image>().enabled);
			// Showing quest 1-2 as new also cleared its is_new row.
			Assert.False(con.Table<MstQuest>().Where(q => q.stage_id == 1 && q.quest_id == 2).First().is_new);

			// Back goes from the quests to the stages, then to the title; the New marks showed once.
			Play.Do("tap " + Page + "Back");
			Assert.Null(GameObject.Find("QuestSelect"));
			Play.Do("tap " + Page + "Back", "tap Canvas/Pages/Title/Normal");
			// Reopened after Back, the stages show no New mark because is_new was cleared on the
			// first visit.
			Assert.All(Items("StageSelect/Content"), s => Assert.False(s.Find("New").GetComponent<Image>().enabled));
		}

		[Fact]
		public void OnlyStageOneShownGetsTheTapHint()
		{
			Play.Start();
			Play.Do("tap Canvas/Pages/Title/Normal");

			// On fresh data only stage 1 is shown, and a Tap hint item follows it.
			Assert.Equal(new[] { "Stage(Clone)", "Tap(Clone)" }, Items("StageSelect/Content").Select(t => t.name));
			// The negative spacing pulls the hint up against the stage item.
			Assert.Equal(-30f, Play.Find(Page + "StageSelect/Content").GetComponent<VerticalLayoutGroup>().spacing);
		}

		[Fact]
		public void AStartStoryPlaysOnlyOnAFirstPlayOrWithTheStoryOption()
		{
			Play.Start();
			// Quest 1-1 is already cleared, so picking it is not a first play.
			DataService.instance.connection.Execute("UPDATE m_quest SET clear_status = ? WHERE stage_id = ? AND quest_id = ?", 1, 1, 1);
			var gdm = Object.FindObjectOfType<GameDataManager>();
			// (quest index in stage 1, ShowStory) and the scene it leads to.
			foreach (var c in new[] { (0, 0, "Card"), (0, 1, "Story"), (1, 1, "Card") })
			{
				PlayerPrefs.SetInt("ShowStory", c.Item2);
				// Each round reloads the title, clears the log and resets moveType, so earlier
				// rounds can't affect it.
				Engine.LoadScene("Title");
				Engine.Run(0.5f);
				Engine.lines.Clear();
				gdm.moveType = MoveType.Title;
				Play.Do("tap Canvas/Pages/Title/Normal", "tap " + Page + "StageSelect/Content/Stage(Clone)");
				// Invokes the chosen quest item's click handler directly by index.
				Items("QuestSelect/Content")[c.Item1].GetComponent<Button>().onClick.Invoke();
				Engine.Run(0.5f);

				Assert.Equal(c.Item1 + 1, gdm.quest.quest_id);
				// Only quest 1 carries story_start; quest 2's storyFile stays null.
				Assert.Equal(c.Item1 == 0 ? "story_start" : null, gdm.storyFile);
				if (c.Item3 == "Story")
				{
					Assert.Equal("Story", Engine.activeScene);
					// moveType is set to Battle so the story continues into the battle when it
					// ends.
					Assert.Equal(MoveType.Battle, gdm.moveType);
				}
				else
				{
					Assert.True(CardAsked());
				}
			}
		}

		[Fact]
		public void AnUpgradeReplacesTheDatabaseAndKeepsTheUsersRowsAndProgress()
		{
			Play.Start();
			var con = DataService.instance.connection;
			// Changes the user's unit, deck, stage and quest rows so the upgrade has progress to
			// carry over; target_time 999 departs from the shipped master value.
			con.Execute("UPDATE t_user_unit SET num = ? WHERE unit_id = ?", 4, 7);
			con.Execute("INSERT INTO t_user_unit VALUES (?, ?, ?)", 21, 2, 1);
			con.Execute("DELETE FROM t_user_deck");
			con.Execute("INSERT INTO t_user_deck VALUES (?, ?, ?)", 2, 21, 1);
			con.Execute("UPDATE m_stage SET is_show = ?, is_new = ? WHERE stage_id = ?", 1, 0, 2);
			con.Execute("UPDATE m_quest SET clear_status = ?, best_time = ?, is_new = ?, target_time = ? WHERE stage_id = ? AND quest_id = ?", 3, 42, 0, 999, 1, 1);
			// An older APP_VERSION makes the next start take the upgrade path.
			PlayerPrefs.SetString("APP_VERSION", "1.6.0");
			// Closes the connection so the database file can be copied whole.
			con.Close();
			var old = Play.data;

			Play.Start(data =>
			{
				// Copies the first run's data folder into the new run's folder before it starts.
				foreach (var f in Directory.GetFiles(old))
				{
					File.Copy(f, Path.Combine(data, Path.GetFileName(f)));
				}
			});

			con = DataService.instance.connection;
			// The upgrade records the current version.
			Assert.Equal(ApplicatioVersion.version, PlayerPrefs.GetString("APP_VERSION"));
			Assert.Equal(4, con.ExecuteScalar<int>("SELECT num FROM t_user_unit WHERE unit_id = ?", 7));
			Assert.Equal(2, con.ExecuteScalar<int>("SELECT num FROM t_user_unit WHERE unit_id = ?", 21));
			Assert.Equal(1, con.ExecuteScalar<int>("SELECT COUNT(*) FROM t_user_deck WHERE deck_id = ? AND unit_id = ? AND num = ?", 2, 21, 1));
			Assert.Equal(1, con.ExecuteScalar<int>("SELECT COUNT(*) FROM m_stage WHERE stage_id = ? AND is_show = ? AND is_new = ?", 2, 1, 0));
			var quest = con.Table<MstQuest>().Where(q => q.stage_id == 1 && q.quest_id == 1).First();
			// Clear status, best time and is_new are kept from the old database.
			Assert.Equal((3, 42f, false), (quest.clear_status, quest.best_time, quest.is_new));
			// The shipped master values come back.
			Assert.Equal(120f, quest.target_time);
			// The stage table comes back complete, with stage ids 1 to 21 in order.
			Assert.Equal(Enumerable.Range(1, 21), con.Table<MstStage>().ToList().Select(s => s.stage_id));
		}
	}
}
