/*
 * Tests the title scene. On a fresh data folder it checks that gamedata.db is created, APP_VERSION
 * is recorded, the BGM starts and the deck label shows. It also checks that the title opens
 * without error when no GameDataManager is tagged in the scene. Finally it checks that a band's
 * total time label appears only once that band's quests are all cleared.
 */
using System.IO;
using Daltavik.Database.Schema;
using UnityEngine;
using Xunit;

namespace Daltavik.Tests
{
	public class TitleTests
	{
		[Fact]
		public void StartReachesTheTitleOnAFreshDataFolder()
		{
			Play.Start();

			Assert.Equal("Title", Engine.activeScene);
			Assert.True(File.Exists(Path.Combine(Play.data, "gamedata.db")));
			Assert.Equal(ApplicatioVersion.version, PlayerPrefs.GetString("APP_VERSION"));
			Assert.True(Play.Printed("[sound] play UI"));
			Assert.Equal("デッキ1選択中", Play.Text("Canvas/Pages/Title/Deck/Text"));
			// Only stage 1 is shown at first: the hard and ex buttons get their off image and no click.
			Assert.Equal("HardOff", Play.Find("Canvas/Pages/Title/Hard").GetComponent<UnityEngine.UI.Image>().sprite.name);
			Assert.Equal("ExOff", Play.Find("Canvas/Pages/Title/Ex").GetComponent<UnityEngine.UI.Image>().sprite.name);
			Assert.Null(Play.Find("Canvas/Pages/Title/Normal").GetComponent<UnityEngine.UI.Image>().sprite);
			// With nothing cleared, the normal total time label is not created.
			Assert.Null(GameObject.Find("Canvas/Pages/Title/NormalTime"));
		}

		[Fact]
		public void TheTitleOpensWithNoGameDataManagerInTheScene()
		{
			Play.Start();
			// Untagging hides the GameDataManager from a lookup by tag, so the title must open
			// without one.
			GameObject.FindGameObjectWithTag("GameDataManager").tag = "Untagged";
			Engine.LoadScene("Title");
			Engine.Run(0.5f);

			Assert.NotNull(Play.Find("Canvas/Pages/Title"));
			// A missing manager must not be logged as an exception.
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
		}

		[Fact]
		public void ATotalTimeShowsOnlyForAClearedBand()
		{
			Play.Start();
			var con = DataService.instance.connection;
			// Clears every quest of stages 1 to 8 with 30 s each.
			con.Execute("UPDATE m_quest SET clear_status = ?, best_time = ? WHERE stage_id <= ?", 1, 30, 8);
			Engine.LoadScene("Title");
			Engine.Run(0.5f);

			var count = con.ExecuteScalar<int>("SELECT COUNT(*) FROM m_quest WHERE stage_id <= ?", 8);
			// The expected label is 30 s times the quest count, formatted by toTimeFormat3; for
			// example, 16 quests give 480 s.
			Assert.Equal(GameUtils.toTimeFormat3(30f * count), Play.Text("Canvas/Pages/Title/NormalTime"));
			// The hard band has no cleared quests, so it gets no label.
			Assert.Null(GameObject.Find("Canvas/Pages/Title/HardTime"));
		}
	}
}
