/*
 * Plays whole battles through Play's scripted taps and waits, after seeding the database through
 * DataService's connection, and checks what the game leaves behind: quest and stage rows, the
 * result page, unit stats read from stage files and level rows, and printed engine lines. Each
 * test starts with Play.Start, and most end by asserting that no line beginning with "[exception]"
 * was printed, so an error thrown inside a frame fails the test even when every other assert
 * passes. PlayOut, StartWithOneOfEach and TapCard are the shared steps: a battle run to its end, a
 * three-card deck, and a paid-for tap on one named card.
 */
using System.IO;
using System.Linq;
using AppAdvisory.Ads;
using Daltavik.Database.Schema;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Daltavik.Tests
{
	public class BattleTests
	{
		/// <summary>
		/// Waits second by second until the battle ends, tapping every card the coins cover when asked.
		/// </summary>
		static GameManager PlayOut(bool tapCards)
		{
			// The loop caps a battle at 300 one-second waits; a game still running then fails the
			// assert below instead of hanging the test. Cards are chosen once per second with
			// ToList, before any tap spends coins, and with tapCards false the Where yields
			// nothing, so the loop only waits.
			var gm = Object.FindObjectOfType<GameManager>();
			for (int i = 0; i < 300 && !gm.hasFinish; i++)
			{
				foreach (var card in CardManager.instance.cardButtons.Where(c => tapCards && c.interactable).ToList())
				{
					Play.Do("tap Canvas/Cards/" + card.name);
				}
				Play.Do("wait 1");
			}
			Assert.True(gm.hasFinish);
			return gm;
		}

		/// <summary>
		/// The title's battle (no quest) with a deck of one Soldier, Healer and Fireball, so that each is in the hand.
		/// </summary>
		static void StartWithOneOfEach()
		{
			Play.Start();
			foreach (var unit in new[] { 7, 15, 17 })
			{
				DataService.instance.connection.Execute("INSERT INTO t_user_deck (deck_id, unit_id, num) VALUES (?, ?, ?)", 1, unit, 1);
			}
			Play.Do("tap Canvas/Pages/Title/GameStart");
		}

		static void TapCard(string unit)
		{
			// Setting the coins to 500 first makes any card affordable (the dearest, Fireball,
			// costs 400 in the deck editor), so the tap is never refused for cost; the button is
			// found by its card data's name and then tapped by its object name.
			Object.FindObjectOfType<CoinData>().coin.Value = 500f;
			Play.Do("tap Canvas/Cards/" + CardManager.instance.cardButtons.First(c => c.data.name == unit).name);
		}

		[Fact]
		public void AQuestWonWithCardsSavesTheClearOpensTheNextStageAndTheResult()
		{
			Play.Start();
			var con = DataService.instance.connection;
			// Deck slot 1 holds three soldiers (owned at level 3); the stage's other quest is already cleared.
			con.Execute("INSERT INTO t_user_deck (deck_id, unit_id, num) VALUES (?, ?, ?)", 1, 7, 3);
			// Marking quest 2 of stage 1 as cleared leaves quest 1 as the stage's only open quest,
			// so winning it below is what opens stage 2.
			con.Execute("UPDATE m_quest SET clear_status = ? WHERE stage_id = ? AND quest_id = ?", 1, 1, 2);
			var quest = Play.Quest(1, 1);
			GameDataManager.instance.quest = quest;
			Play.Do("tap Canvas/Pages/Title/GameStart");
			// The quest's bgm number, cast to BGMData, gives the name in the printed sound line.
			Assert.True(Play.Printed("[sound] play " + (BGMData)quest.bgm));

			// The enemy base's life and every enemy come from the quest's stage file, made up front.
			var lines = File.ReadAllLines(Path.Combine(Application.dataPath, "Resources", "Stage", quest.script + ".txt"));
			Assert.Equal(float.Parse(lines[0]), GameObject.Find("EnemyBase").GetComponent<UnitLifeComponent>().maxLife);
			var rows = lines.Skip(2).Select(l => l.Split(',')).ToList();
			// Every row's unit already exists when the battle starts, in row order, so the cache's
			// names compare to the rows one for one.
			Assert.Equal(rows.Select(r => r[2] + "(Clone)"), CardManager.instance.unitLifeCache.Values.Select(l => l.name));

			Play.Do("wait 5");
			var first = Play.Find("Goblin(Clone)").GetComponent<UnitLifeComponent>();
			Assert.Equal(float.Parse(rows[0][4]), first.maxLife);
			Assert.Equal(float.Parse(rows[0][3]), first.GetComponent<UnitAttackController>().attack);

			var coin = Object.FindObjectOfType<CoinData>();
			var before = coin.coin.Value;
			Assert.Equal("100", Play.Text("Canvas/Cards/Card1/Cost"));
			// The click goes straight to the first button's OnPointerClick rather than through a
			// tap; Card1 costs 100, so the coins drop by exactly 100.
			CardManager.instance.cardButtons[0].OnPointerClick(new PointerEventData(EventSystem.current));
			Assert.Equal(before - 100, coin.coin.Value);
			// The new soldier is the cache's newest entry, so Last picks it; it appears at x -10.
			var soldier = CardManager.instance.unitLifeCache.Values.Last();
			Assert.Equal("Soldier(Clone)", soldier.name);
			Assert.Equal(-10f, soldier.transform.position.x);
			// Level 3 of unit 7: life 140, attack 14, defense 4.
			Assert.Equal(140f, soldier.maxLife);
			Assert.Equal(4f, soldier.defense);
			Assert.Equal(14f, soldier.GetComponent<UnitAttackController>().attack);

			// PlayOut taps every affordable card each second until the enemy base falls.
			var gm = PlayOut(true);
			Assert.Equal(GameDataManager.BattleStatus.Win, GameDataManager.instance.previousBattleStatus);
			// The == here is UnityEngine.Object's equality operator, which Assert.Null would not
			// use.
			Assert.True(GameObject.Find("EnemyBase").GetComponent<UnitLifeComponent>() == null);
			var row = Play.Quest(1, 1);
			// Masking with Cleared checks only that bit, since the other bits depend on damage and
			// time.
			Assert.Equal((int)ClearStatus.Cleared, row.clear_status & (int)ClearStatus.Cleared);
			// best_time must equal the battle's clock to three decimal places.
			Assert.Equal(gm.time, row.best_time, 3);
			var stage = con.Query<MstStage>("SELECT * FROM m_stage WHERE stage_id = ?", 2)[0];
			Assert.True(stage.is_show && stage.is_new);
			Assert.Equal("Time: " + GameUtils.toTimeFormat(gm.time), Play.Text("Canvas/Pages/Result/Canvas/Time"));
			// A win shows the time and no Restart; the lost battle below shows the opposite.
			Assert.Null(GameObject.Find("Canvas/Pages/Result/Canvas/Restart"));
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
		}

		[Fact]
		public void AQuestLostLeavesItsRowAndOffersARetry()
		{
			Play.Start();
			GameDataManager.instance.quest = Play.Quest(1, 1);
			Play.Do("tap Canvas/Pages/Title/GameStart");

			// With no card tapped only the enemy side fights, and the player base falls within the
			// 300-second cap.
			PlayOut(false);
			Assert.Equal(GameDataManager.BattleStatus.Lose, GameDataManager.instance.previousBattleStatus);
			Assert.True(GameObject.Find("PlayerBase").GetComponent<PlayerController>() == null);
			var row = Play.Quest(1, 1);
			// The row keeps its untouched values, no clear bits and 1e9 as best time, so a loss
			// writes nothing to it.
			Assert.Equal(0, row.clear_status);
			Assert.Equal(1e9f, row.best_time);
			Assert.NotNull(Play.Find("Canvas/Pages/Result/Canvas/Restart"));
			Assert.Null(GameObject.Find("Canvas/Pages/Result/Canvas/Time"));
			Assert.False(DataService.instance.connection.Query<MstStage>("SELECT * FROM m_stage WHERE stage_id = ?", 2)[0].is_show);
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
		}

		[Fact]
		public void AHealerHealsAWoundedAllyInItsRange()
		{
			StartWithOneOfEach();
			TapCard("Soldier");
			TapCard("Healer");
			// A tenth of a second lets both units appear before the soldier is found by name.
			Play.Do("wait 0.1");
			var soldier = Play.Find("Soldier(Clone)").GetComponent<UnitLifeComponent>();
			// ChangeLife with 50 lowers the soldier's life so there is a wound to heal; one second
			// later it must be higher by exactly 10.
			soldier.ChangeLife(50f, 0f);
			var wounded = soldier.GetLife();

			Play.Do("wait 1");
			// The owned Healer is level 2 of unit 15: attack -10, shown unsigned in the heal colour.
			Assert.Equal(wounded + 10f, soldier.GetLife());
			Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "10" && t.color.Equals(Color.green));
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
		}

		[Fact]
		public void AFireballCastAsAnEnemyDiesStillHitsTheOthersAndGoesAway()
		{
			StartWithOneOfEach();
			// Eleven seconds give the default stage time to send two enemies.
			Play.Do("wait 11");
			var enemies = GameObject.FindGameObjectsWithTag("Enemy");
			Assert.Equal(2, enemies.Length);
			var other = enemies[1].GetComponent<UnitLifeComponent>();
			// 1000 damage kills the first enemy outright.
			enemies[0].GetComponent<UnitLifeComponent>().ChangeLife(1000f, 0f);
			Play.Do("wait 0.1");
			// Dying: still tagged Enemy, its life component gone.
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
			Assert.True(enemies[0].GetComponent<UnitLifeComponent>() == null);

			var life = other.GetLife();
			TapCard("Fireball");
			Play.Do("wait 0.1");
			// The survivor loses exactly 60, and no exception is printed, though one of the tagged
			// targets has lost its life component.
			Assert.Equal(life - 60f, other.GetLife());
			Play.Do("wait 2");
			Assert.Null(GameObject.Find("Fireball(Clone)"));
			// The dead enemy's life label went with it.
			Assert.Equal(Object.FindObjectsOfType<UnitLifeUIComponent>().Length, Object.FindObjectsOfType<UnityEngine.UI.Text>().Count(t => t.name == "LifeLabel(Clone)"));
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
		}

		[Fact]
		public void AUnitThatDiesWhileItsBlowIsComingLandsNoHit()
		{
			StartWithOneOfEach();
			TapCard("Soldier");
			var soldier = Play.Find("Soldier(Clone)").GetComponent<UnitAttackController>();
			// Polls in 0.05-second steps, at most 400 of them or 20 seconds, until the soldier has
			// begun an attack.
			for (int i = 0; i < 400 && !soldier.attacking; i++)
			{
				Play.Do("wait 0.05");
			}
			var goblin = Play.Find("Goblin(Clone)").GetComponent<UnitLifeComponent>();
			var life = goblin.GetLife();
			// The soldier dies mid-attack; half a second later the goblin's life must be
			// unchanged, so the pending blow went with its attacker.
			soldier.GetComponent<UnitLifeComponent>().ChangeLife(1000f, 0f);

			Play.Do("wait 0.5");
			Assert.Equal(life, goblin.GetLife());
		}

		[Fact]
		public void AStageRowWithMagicDefenseAndNoMagicAttackLoads()
		{
			Play.Start();
			// Line one is the base life, 400; the single row names a Goblin with attack 8 and life
			// 60, and its last field, 5, is the magic defense asserted below.
			var text = "400\n3,1,Goblin,8,60,1,0.8,3,1,5";
			// TextAsset is built through its non-public constructor from the bytes and a name,
			// then registered under Stage/magic, the path the quest's script name leads to.
			Engine.RegisterResource("Stage/magic", (TextAsset)System.Activator.CreateInstance(typeof(TextAsset), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { System.Text.Encoding.UTF8.GetBytes(text), "magic" }, null));
			var quest = Play.Quest(1, 1);
			quest.script = "magic";
			GameDataManager.instance.quest = quest;
			// Loading the Card scene directly skips the title, so the quest set above is the one
			// the battle reads.
			Engine.LoadScene("Card");
			Play.Do("wait 6");

			Assert.Equal(5f, Play.Find("Goblin(Clone)").GetComponent<UnitLifeComponent>().magicDefense);
			Assert.Equal(400f, GameObject.Find("EnemyBase").GetComponent<UnitLifeComponent>().maxLife);
		}

		[Fact]
		public void PauseStopsUnitsAndTheClockCloseResumesAndQuitGoesBackToTheTitle()
		{
			Play.Start();
			// The title's start button runs a battle with no quest chosen: the default stage file.
			Play.Do("tap Canvas/Pages/Title/GameStart", "wait 6");
			var gm = Object.FindObjectOfType<GameManager>();
			var coin = Object.FindObjectOfType<CoinData>();
			var goblin = Play.Find("Goblin(Clone)").transform;

			Play.Do("tap Canvas/Stop");
			Assert.NotNull(Play.Find("Canvas/Overlays/Pause"));
			// Position, clock and coins are taken once paused; three seconds later none may have
			// changed.
			float x = goblin.position.x, time = gm.time, coins = coin.coin.Value;
			Play.Do("wait 3");
			Assert.Equal(x, goblin.position.x);
			Assert.Equal(time, gm.time);
			Assert.Equal(coins, coin.coin.Value);

			Play.Do("tap Canvas/Overlays/Pause/Close");
			Assert.Null(GameObject.Find("Canvas/Overlays/Pause"));
			Play.Do("wait 1");
			// The goblin walks toward smaller x, so after resuming its x must have dropped.
			Assert.True(goblin.position.x < x);
			Assert.True(gm.time > time);

			// Quitting from the pause menu shows one interstitial, counted by AdsManager, and
			// returns to the title with the quest select flag set.
			int ads = AdsManager.interstitialsShown;
			Play.Do("tap Canvas/Stop", "tap Canvas/Overlays/Pause/Quit");
			Assert.Equal("Title", Engine.activeScene);
			Assert.True(GameDataManager.instance.showQuestSelectd);
			Assert.Equal(ads + 1, AdsManager.interstitialsShown);
			Assert.NotNull(Play.Find("Canvas/Pages/Title"));
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));
		}

		[Fact]
		public void ClearStatusBitsAddUpAndTheNextStageOpensWhenEveryQuestIsCleared()
		{
			Play.Start();
			var con = DataService.instance.connection;

			// The star's frame comes from the name's fifth character, so Star2 is looked for under
			// Frame2/Star2; interactable means that star was earned.
			System.Func<string, bool> star = name => Play.Find("Canvas/Pages/Result/Canvas/Stars/Frame" + name[4] + "/" + name).GetComponent<UnityEngine.UI.Toggle>().interactable;

			// With no quest chosen the result shows and no row changes.
			Play.EndBattle(null, true, 50f, 0f);
			// Going by the cases here, EndBattle takes the quest, a win flag, the battle time and
			// the damage taken; 50 seconds shows as 00'50"00.
			Assert.Equal("Time: 00'50\"00", Play.Text("Canvas/Pages/Result/Canvas/Time"));
			Assert.Equal(0, con.ExecuteScalar<int>("SELECT COUNT(*) FROM m_quest WHERE clear_status != ?", 0));
			Assert.DoesNotContain(Engine.lines, l => l.StartsWith("[exception]"));

			// No damage within the target time: all three bits; the stage's other quest is still open.
			Play.EndBattle(Play.Quest(1, 1), true, 100f, 0f);
			// With 5 below being Cleared plus ClearTargetTime, the bit for taking no damage is the
			// remaining 2 of this 7.
			Assert.Equal(7, Play.Quest(1, 1).clear_status);
			Assert.Equal(100f, Play.Quest(1, 1).best_time);
			Assert.True(star("Star1") && star("Star2") && star("Star3"));
			Assert.False(con.Query<MstStage>("SELECT * FROM m_stage WHERE stage_id = ?", 2)[0].is_show);
			// The battle ends once: a later base death changes nothing.
			GameObject.Find("PlayerBase").SendMessage("OnDeath");
			Assert.Equal(GameDataManager.BattleStatus.Win, GameDataManager.instance.previousBattleStatus);

			// Damaged and late: only Cleared, but the row keeps its bits and its lower time.
			Play.EndBattle(Play.Quest(1, 1), true, 130f, 10f);
			// The stars show this battle alone, while the saved row is merged with what it already
			// held.
			Assert.True(star("Star1"));
			Assert.False(star("Star2") || star("Star3"));
			Assert.Equal(7, Play.Quest(1, 1).clear_status);
			Assert.Equal(100f, Play.Quest(1, 1).best_time);

			// Damaged at exactly the target time: Cleared and ClearTargetTime; now every quest of stage 1 is cleared.
			Play.EndBattle(Play.Quest(1, 2), true, 120f, 10f);
			Assert.Equal(5, Play.Quest(1, 2).clear_status);
			var stage = con.Query<MstStage>("SELECT * FROM m_stage WHERE stage_id = ?", 2)[0];
			Assert.True(stage.is_show && stage.is_new);
		}
	}
}
