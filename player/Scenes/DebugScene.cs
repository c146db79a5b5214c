// The Debug scene as a development scene holds it: the test scripts, the GUI ones on their own objects and the
// others on the canvas with the fields and bindings they use; the enemy test spawner at an enemy base, facing the
// player's base, with the game manager, its start animation and a UI manager with no pages.
using UnityEngine;
using UnityEngine.UI;
using Daltavik.Tests;
using static Player.Build;

namespace Player
{
	public static partial class Game
	{
		static partial void AddDebug()
		{
			Engine.RegisterScene("Debug", DebugScene.Build);
			// The test enemy: a battle enemy with its stats set in the prefab, as no stage file sets them here.
			DebugScene.enemy = Engine.Prefab(() => {
				var o = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/Goblin"));
				o.name = "Goblin";
				o.GetComponent<UnitLifeComponent>().maxLife = 100f;
				o.GetComponent<UnitAttackController>().attack = 10f;
				o.GetComponent<UnitMoveController>().speed = 1f;
				return o;
			});
		}
	}

	public static class DebugScene
	{
		public static GameObject enemy;

		public static void Build()
		{
			new GameObject("TestDatabase").AddComponent<TestDatabase>();
			new GameObject("TestUniRx").AddComponent<TestUniRx>();
			new GameObject("TestVidoAds").AddComponent<TestVidoAds>();
			new GameObject("TestRandomRange").AddComponent<TestRandomRange>();

			var canvas = Node("Canvas");
			var press = Button<ExtButton>("LongPress", canvas);
			var test = press.gameObject.AddComponent<TestLongPress>();
			press.onClick.AddPersistentListener(test, "OnClick");
			press.onLongPressed.AddPersistentListener(test, "OnLongPressed");

			var lobi = Node("LobiRanking", canvas).AddComponent<TestLobiRanking>();
			lobi.input = Node("Score", lobi.gameObject).AddComponent<InputField>();
			Button("Send", lobi.gameObject, lobi, "OnClickSendScore", "normal_total_time");
			Button("Ranking", lobi.gameObject, lobi, "OnClickPresentRanking");

			var player = Node("Player", canvas);
			var view = player.AddComponent<PlayerViewModel>();
			view.model = player.AddComponent<PlayerData>();
			view.coinText = Label("Coin", player);
			view.LifeText = Label("Life", player);
			view.addCoinButton = Button("AddCoin", player);

			var shop = Node("Purchasing", canvas);
			var scroll = shop.AddComponent<ScrollRect>();
			scroll.content = (RectTransform)Node("Content", shop).transform;
			var purchasing = shop.AddComponent<PurchasingView>();
			purchasing.scroll = scroll;
			purchasing.listItemPrefab = Engine.Prefab(() => {
				var o = Node("Item");
				var item = o.AddComponent<ListItemView>();
				item.itemName = Label("Name", o);
				item.explanation = Label("Explanation", o);
				item.price = Label("Price", o);
				item.button = Button("Buy", o);
				return o;
			});

			var manager = new GameObject("GameManager");
			manager.tag = "GameManager";
			manager.AddComponent<GameManager>();
			var clip = Node("Clip", Node("StartAnimation", canvas));
			clip.AddComponent<Animator>().AddEvent("", 0.1f, "OnFinishAnimation");
			clip.AddComponent<GameStartAnimationController>();
			Manager(canvas);
			CardScene.Base("PlayerBase", LayerMask.NameToLayer("PlayerUnit"), -10f).AddComponent<PlayerController>();
			CardScene.Base("EnemyBase", LayerMask.NameToLayer("EnemyUnit"), 10f).AddComponent<EnemyTestSpawnController>().prefabs = enemy;
		}
	}
}
