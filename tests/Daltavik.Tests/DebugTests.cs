/*
 * Opens the debug scene from the title and drives its sample tools: a weighted card draw, a UniRx
 * stream, a long-press button, a small view model and an enemy spawner; it also runs an editor
 * prefab check, the editor scheduler and GameObjectPool outside any scene flow. Results are read
 * from printed engine lines, UI texts, tags and layers, and through reflection on the engine's
 * private update delegate. Count and Streams turn those lines and delegate lists into numbers the
 * asserts can compare.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using VoxelBusters.Utility;
using Xunit;

namespace Daltavik.Tests
{
	public class DebugTests
	{
		static void OpenDebug()
		{
			Play.Start();
			Play.Do("tap Canvas/Pages/Title/Debug");
			Assert.Equal("Debug", Engine.activeScene);
		}

		static int Count(string prefix)
		{
			// Single throws when no line or more than one line starts with the prefix, so each
			// name must be logged exactly once, followed by an integer.
			var line = Engine.lines.Single(l => l.StartsWith(prefix));
			return int.Parse(line.Substring(prefix.Length));
		}

		[Fact]
		public void TestGetCardDrawsTenThousandByTheRewardWeights()
		{
			OpenDebug();
			Play.Do("gui Test Get Card");

			// Reward 3 gives Knight at weight 30 and Sorcerer at 70.
			int knight = Count("[log] Knight:"), sorcerer = Count("[log] Sorcerer:");
			Assert.Equal(10000, knight + sorcerer);
			// At weight 30 of 100 the Knight count should be near 3000; 2700 to 3300 allows ten
			// percent either way.
			Assert.InRange(knight, 2700, 3300);
		}

		// Streams running on the frame loop: each has one handler on the engine's update.
		static int Streams()
		{
			// Reads the engine's private static Updating field; a null delegate means no handler
			// and counts as 0.
			var d = (Delegate)typeof(Engine).GetField("Updating", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			return d == null ? 0 : d.GetInvocationList().Length;
		}

		[Fact]
		public void UniRxStreamRunsOneSecondAndDisposeStopsItEarly()
		{
			OpenDebug();
			int idle = Streams();
			// Half a second in, one handler has been added over the idle count, and Dispose takes
			// it away.
			Play.Do("gui Start", "wait 0.5");
			Assert.Equal(idle + 1, Streams());
			Play.Do("gui Dispose");
			Assert.Equal(idle, Streams());

			Play.Do("gui Start", "wait 0.5");
			Assert.Equal(idle + 1, Streams());
			// 0.5 plus 0.6 seconds passes the stream's one second, so it has removed its own
			// handler.
			Play.Do("wait 0.6");
			Assert.Equal(idle, Streams());
			// The field still holds the ended stream: a second Dispose does nothing.
			Play.Do("gui Dispose");
			Assert.Equal(idle, Streams());
		}

		[Fact]
		public void ExtButtonTellsATapFromALongPress()
		{
			OpenDebug();
			Play.Do("tap Canvas/LongPress");
			Assert.True(Play.Printed("[log] クリックされた"));
			Assert.False(Play.Printed("[log] 長押しされた"));

			// Clearing the lines first makes the hold's checks see only what the hold printed.
			Engine.lines.Clear();
			Play.Do("hold Canvas/LongPress");
			Assert.True(Play.Printed("[log] 長押しされた"));
			Assert.False(Play.Printed("[log] クリックされた"));
		}

		[Fact]
		public void PlayerViewModelShowsTheModelAndAddsCoins()
		{
			OpenDebug();
			Assert.Equal("0", Play.Text("Canvas/Player/Coin"));
			Assert.Equal("life0", Play.Text("Canvas/Player/Life"));
			// Each AddCoin adds 100, so two taps from 0 show 200.
			Play.Do("tap Canvas/Player/AddCoin", "tap Canvas/Player/AddCoin");
			Assert.Equal("200", Play.Text("Canvas/Player/Coin"));
		}

		[Fact]
		public void TestSpawnerSendsEnemiesOnGameTimeUntilItsBaseFalls()
		{
			OpenDebug();
			Play.Do("wait 2");
			var enemies = GameObject.FindGameObjectsWithTag("Enemy");
			var enemy = Assert.Single(enemies);
			Assert.Equal("EnemyUnit", LayerMask.LayerToName(enemy.layer));
			Assert.Equal("EnemyAttackRange", LayerMask.LayerToName(enemy.transform.FindChild("AttackRange").gameObject.layer));
			// Enemies appear between x 8 and 10 and walk toward smaller x, which the check after
			// two more seconds sees.
			Assert.InRange(enemy.transform.position.x, 8f, 10f);
			Play.Do("wait 2");
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
			Assert.True(enemy.transform.position.x < 8f);

			// The base's death reaches the game manager as a win; with the time stopped no enemy comes any more.
			Play.Find("EnemyBase").GetComponent<UnitLifeComponent>().ChangeLife(1000f, 0f);
			Play.Do("wait 3");
			Assert.True(UnityEngine.Object.FindObjectOfType<GameManager>().hasFinish);
			Assert.Equal(GameDataManager.BattleStatus.Win, UnityEngine.Object.FindObjectOfType<GameDataManager>().previousBattleStatus);
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
		}

		[Fact]
		public void SavingPrefabsLogsTheMissingScriptAndLetsEverySaveThrough()
		{
			Play.Start();
			Player.EditorExample.Run();
			Assert.True(Play.Printed("[error] !!!Assets/Prefabs/Broken.prefabに Missing が見つかったよ!!!"));
			Assert.DoesNotContain(Engine.lines, l => l.Contains("Whole.prefabに"));
			Assert.True(Play.Printed("[editor] saved Assets/Prefabs/Broken.prefab, Assets/Prefabs/Whole.prefab"));

			// Paths are cut from "Assets" on; other files are not looked at; a prefab that cannot be loaded only logs.
			Engine.lines.Clear();
			var paths = new[] { "notes.txt", "/project/Assets/Prefabs/Broken.prefab" };
			// SaveAssets hands back every path it was given, the unchecked text file included; the
			// absolute path is logged as given.
			Assert.Equal(paths, AssetDatabase.SaveAssets(paths));
			Assert.Equal(new[] { "[error] !!!/project/Assets/Prefabs/Broken.prefabに Missing が見つかったよ!!!" }, Engine.lines.Where(l => l.StartsWith("[error]")));
			Engine.lines.Clear();
			// A prefab that cannot be loaded still logs one error and is still returned.
			Assert.Equal(new[] { "Assets/Gone.prefab" }, AssetDatabase.SaveAssets("Assets/Gone.prefab"));
			Assert.Single(Engine.lines, l => l.StartsWith("[error]"));
		}

		[Fact]
		public void SchedulerRunsItsCallbacksOnEachEditorUpdate()
		{
			int calls = 0;
			// Two ticks with the callback on count 2; the tick after removal adds nothing.
			EditorScheduler.CallbackFunction callback = () => calls++;
			EditorScheduler.ScheduleUpdate += callback;
			EditorApplication.Tick();
			EditorApplication.Tick();
			EditorScheduler.ScheduleUpdate -= callback;
			EditorApplication.Tick();
			Assert.Equal(2, calls);
		}

		class Pool : GameObjectPool
		{
			/// <summary>
			/// Counts Initialize calls, which the asserts take as the number of new objects the
			/// pool made.
			/// </summary>
			public int made;

			protected override void Initialize(GameObject go)
			{
				made++;
			}
		}

		[Fact]
		public void PoolHandsOutFreeChildrenAndMakesNewOnesOnlyWhenNoneIsFree()
		{
			Play.Start();
			var pool = new GameObject("Pool").AddComponent<Pool>();
			var prefab = Engine.Prefab(() => new GameObject("Ball"));

			// Both objects are new, so made is 2, and each is parented under the pool.
			var a = pool.GetGameObject(prefab);
			var b = pool.GetGameObject(prefab);
			Assert.NotSame(a, b);
			Assert.Equal(2, pool.made);
			Assert.Same(pool.transform, a.transform.parent);

			// Delete only deactivates; the next get returns that same object without making one.
			pool.DeleteGameObject(a);
			Assert.False(a.activeSelf);
			Assert.Same(a, pool.GetGameObject(prefab));
			Assert.Equal(2, pool.made);

			// An object from elsewhere comes under the pool when deleted; the first free child goes out first.
			var other = new GameObject("Other");
			pool.DeleteGameObject(other);
			Assert.Same(pool.transform, other.transform.parent);
			// Reactivating a leaves other as the only free child; once other is taken too, nothing
			// is free and a third object is made.
			a.SetActive(true);
			Assert.Same(other, pool.GetGameObject(prefab));
			other.SetActive(true);
			pool.GetGameObject(prefab);
			Assert.Equal(3, pool.made);
		}
	}
}
