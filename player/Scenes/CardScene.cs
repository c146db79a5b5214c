// The Card scene (the battle) as the Unity project holds it: camera, background, world canvas, the game manager with
// coins and cards, the two bases, the base level-up, the card buttons, the stop button, the start animation, the deck
// slot manager and the UI manager with its pages and overlays; the unit, enemy and weapon prefabs; the unit layers and
// which of them ignore each other.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Kayac.Lobi.SDK;
using static Player.Build;
using Attack = UnitAttackController.AttackType;

namespace Player
{
	public static partial class Game
	{
		static partial void AddCard()
		{
			Engine.RegisterScene("Card", CardScene.Build);
			CardScene.Register();
		}
	}

	public static class CardScene
	{
		const int PlayerUnit = 8, PlayerAttackRange = 9, EnemyUnit = 10, EnemyAttackRange = 11, PlayerHealRange = 12;

		static GameObject lifeLabel, damageLabel, effect, weapon;

		/// <summary>
		/// Layers, the ignore table and the prefabs that scripts load by path.
		/// </summary>
		public static void Register()
		{
			LayerMask.SetName(PlayerUnit, "PlayerUnit");
			LayerMask.SetName(PlayerAttackRange, "PlayerAttackRange");
			LayerMask.SetName(EnemyUnit, "EnemyUnit");
			LayerMask.SetName(EnemyAttackRange, "EnemyAttackRange");
			LayerMask.SetName(PlayerHealRange, "PlayerHealRange");
			foreach (var side in new[] { PlayerUnit, EnemyUnit })
			{
				Physics2D.IgnoreLayerCollision(side, side);
				Physics2D.IgnoreLayerCollision(side, side + 1);
				Physics2D.IgnoreLayerCollision(side + 1, side + 1);
			}

			lifeLabel = Engine.Prefab(() => Label("LifeLabel", null).gameObject);
			damageLabel = Engine.Prefab(() => Label("DamageLabel", null).gameObject);
			effect = Engine.Prefab(() =>
			{
				var o = new GameObject("Effect");
				var clip = new GameObject("Clip");
				clip.transform.SetParent(o.transform, false);
				clip.AddComponent<Animator>().AddEvent("", 0.5f, "FinishAnimation");
				clip.AddComponent<AnimationLifeTimeController>();
				return o;
			});
			weapon = Engine.Prefab(() =>
			{
				var o = new GameObject("Arrow");
				o.layer = PlayerAttackRange;
				o.AddComponent<Rigidbody2D>().gravityScale = 0f;
				o.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
				o.AddComponent<WeaponComponent>();
				return o;
			});

			// The seed's m_unit prefabs with their costs.
			UnitPrefab("Soldier", 100, Attack.Single);
			UnitPrefab("Lancer", 150, Attack.Single);
			UnitPrefab("Archer", 200, Attack.Archer);
			UnitPrefab("Mage", 250, Attack.Range);
			UnitPrefab("Healer", 300, Attack.Heal);
			UnitPrefab("Fireball", 400, Attack.Single).AddComponent<SpellUnitCointroller>().damage = 60f;
			UnitPrefab("Miner", 50, Attack.Single).AddComponent<ManaUnitController>().coinDelta = 10f;
			UnitPrefab("Knight", 300, Attack.Single);
			UnitPrefab("Sorcerer", 350, Attack.Range);

			// The enemies that the stage files name; their stats come from the file.
			EnemyPrefab("Goblin", Attack.Single, 1f);
			EnemyPrefab("Orc", Attack.Single, 1.5f);
			EnemyPrefab("DarkMage", Attack.Range, 3f);
		}

		static GameObject UnitPrefab(string name, int cost, Attack type)
		{
			var o = Engine.Prefab(() => Unit(name, type, false, 1f));
			var card = o.AddComponent<UnitCardComponent>();
			card.unitName = name;
			card.card = new Sprite(name);
			o.AddComponent<UnitCostController>().cost = cost;
			if (type == Attack.Archer)
			{
				var shot = o.AddComponent<UnitWeaponShotComponent>();
				shot.weapon = weapon;
				shot.yOffset = 0.5f;
				shot.shotForce = new Vector3(500f, 0f, 0f);
			}
			Engine.RegisterResource("Prefabs/Unit/" + name, o);
			return o;
		}

		static void EnemyPrefab(string name, Attack type, float range)
		{
			Engine.RegisterResource("Prefabs/Enemy/" + name, Engine.Prefab(() => Unit(name, type, true, range)));
		}

		/// <summary>
		/// A unit of either side: body and trigger attack range on the side's layers, walking towards the other base.
		/// A player unit's range is sized from its level; an enemy's range faces -x.
		/// </summary>
		static GameObject Unit(string name, Attack type, bool enemy, float range)
		{
			var o = new GameObject(name);
			o.layer = enemy ? EnemyUnit : PlayerUnit;
			if (enemy)
			{
				o.tag = "Enemy";
			}
			o.AddComponent<Rigidbody2D>().gravityScale = 0f;
			o.AddComponent<BoxCollider2D>().isTrigger = true;
			o.AddComponent<Animator>();
			o.AddComponent<UnitAnimatorComponent>();
			var attack = o.AddComponent<UnitAttackController>();
			attack.attackType = type;
			attack.interval = 1f;
			attack.happenAttackTime = 0.3f;
			attack.HitEffect = effect;
			o.AddComponent<UnitLifeComponent>();
			o.AddComponent<UnitMoveController>().direction = new Vector3(enemy ? -1f : 1f, 0f, 0f);
			o.AddComponent<UnitToughnessComponent>().maxToughness = 3f;
			o.AddComponent<UnitEventController>();
			o.AddComponent<UnitDamageUIController>().uiPrefab = damageLabel;
			o.AddComponent<UnitLifeUIComponent>().uiPrefab = lifeLabel;
			var defense = o.AddComponent<UnitDefenseEffect>();
			defense.normalEffect = effect;
			defense.normalSE = SoundManager.SEData.Hit;
			defense.magickEffect = effect;
			defense.magickEffectSE = SoundManager.SEData.Fire;
			o.AddComponent<UnitSoundOnDeathComponent>().se = SoundManager.SEData.Hit;

			var area = new GameObject("AttackRange");
			area.transform.SetParent(o.transform, false);
			// A healer's range meets its own side's units too, so that a wounded ally can enter it.
			area.layer = enemy ? EnemyAttackRange : type == Attack.Heal ? PlayerHealRange : PlayerAttackRange;
			var box = area.AddComponent<BoxCollider2D>();
			box.isTrigger = true;
			box.size = new Vector2(range, 1f);
			box.offset = new Vector2(enemy ? -range / 2f : range / 2f, 0f);
			return o;
		}

		public static void Build()
		{
			var camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<LobiRecCamera>();
			var cameraMove = camera.AddComponent<CameraMoveController>();
			cameraMove.leftLimit = Place(new GameObject("LeftLimit"), -12f);
			cameraMove.rightLimit = Place(new GameObject("RightLimit"), 12f);

			var background = new GameObject("Background");
			background.AddComponent<BattleBackgroundComponent>();
			var sky = new GameObject("Sky");
			sky.AddComponent<SpriteRenderer>();
			sky.transform.SetParent(background.transform, false);
			Node("WorldCanvas");

			var canvas = Node("Canvas");
			var manager = new GameObject("GameManager");
			manager.tag = "GameManager";
			manager.AddComponent<GameManager>();
			var coin = manager.AddComponent<CoinData>();
			coin.maxCoin = 500f;
			coin.coinText = Label("Coin", canvas);
			var cards = manager.AddComponent<CardManager>();

			Base("PlayerBase", PlayerUnit, -10f).AddComponent<PlayerController>();
			Base("EnemyBase", EnemyUnit, 10f).AddComponent<EnemySpawnManager>();

			var levelUp = Node("LevelUp", canvas).AddComponent<BaseCampLevelUpComponent>();
			levelUp.levelText = Label("Level", levelUp.gameObject);
			levelUp.costText = Label("Cost", levelUp.gameObject);
			levelUp.LevelUpButton = Button("Button", levelUp.gameObject, levelUp, "LevelUp");
			levelUp.levelUpDataList = new List<BaseCampLevelUpComponent.LevelUpData>
			{
				new BaseCampLevelUpComponent.LevelUpData { cost = 200, coinDelta = 20f, plusMaxCoin = 200f },
				new BaseCampLevelUpComponent.LevelUpData { cost = 400, coinDelta = 40f, plusMaxCoin = 300f },
			};

			var frame = Node("Cards", canvas);
			cameraMove.cardFrame = frame.GetComponent<RectTransform>();
			for (int i = 1; i <= 4; i++)
			{
				var card = Button<CardButton>("Card" + i, frame);
				Label("Cost", card.gameObject).gameObject.AddComponent<ButtonTextColor>();
				cards.cardButtons.Add(card);
			}

			var stop = Button("Stop", canvas);
			stop.onClick.AddPersistentListener(stop.gameObject.AddComponent<GameUIController>(), "OnClickStop");
			var rec = Picture("VideoRecStatus", canvas).gameObject.AddComponent<VideoRecStatusView>();
			rec.onImage = new Sprite("RecOn");
			rec.offImage = new Sprite("RecOff");

			var clip = Node("Clip", Node("StartAnimation", canvas));
			var animator = clip.AddComponent<Animator>();
			animator.AddEvent("", 0.1f, "OnPlayStartAnimationSE");
			animator.AddEvent("", 1f, "OnFinishAnimation");
			clip.AddComponent<GameStartAnimationController>();

			var ui = Manager(canvas);
			var pages = ui.root;
			var overlays = ui.overlayRoot;
			new GameObject("MultipleDeckManager").AddComponent<MultipleDeckManager>().maxIndex = 5;

			ResultPages(pages, overlays);
			var pause = Node("Pause", overlays, false);
			var menu = pause.AddComponent<PauseMenuComponent>();
			Button("Close", pause, menu, "OnClickClose");
			Button("Restart", pause, menu, "OnClickRestart");
			Button("Quit", pause, menu, "OnClickQuit");
			Dialog("Dialog", overlays);
		}

		/// <summary>
		/// The Result and VideoAd pages and the GetCard and ConfirmDialog overlays: every field the result reads, with
		/// the buttons' bindings and the result's animation events.
		/// </summary>
		static void ResultPages(GameObject pages, GameObject overlays)
		{
			var page = Node("Result", pages, false);
			var result = page.AddComponent<ResultUIComponent>();
			// The win clip's events: the win sound, then one sound for each star that comes up.
			var animator = page.AddComponent<Animator>();
			animator.AddEvent("Win", 0.2f, "OnWinSE");
			for (int i = 1; i <= 3; i++)
			{
				animator.AddEvent("Win", 0.2f + 0.3f * i, "OnStartSE");
			}
			var sounds = page.AddComponent<ResultAnimationComponent>();
			sounds.winSE = SoundManager.SEData.CardGet;
			sounds.starSE = SoundManager.SEData.Card;
			result.resultCanvas = Node("Canvas", page, false);
			var c = result.resultCanvas;
			result.Win = Picture("Win", c);
			result.Lose = Picture("Lose", c);
			result.time = Label("Time", c);
			result.targetTIme = Label("TargetTime", c);
			// The result's only way to play again is the retry question that Next asks on a loss.
			result.RestartButton = Button("Restart", c, result, "Next");
			result.videoPostButton = Button("VideoPost", c, result, "OnClickVideoPost");
			Button("Next", c, result, "Next");
			result.Stars = Node("Stars", c);
			for (int i = 1; i <= 3; i++)
			{
				Node("Star" + i, Node("Frame" + i, result.Stars)).AddComponent<Toggle>();
			}

			var video = Node("VideoAd", pages, false).AddComponent<VideoAdUIController>();
			video.button = Button("Show", video.gameObject, video, "OnClickShowVideo");
			Button("Next", video.gameObject, video, "OnNext");

			var o = Node("GetCard", overlays, false);
			var card = o.AddComponent<GetCardUIComponent>();
			card.title = Label("Title", o);
			card.dialogTitle = Label("DialogTitle", o);
			card.newImage = Picture("New", o);
			card.unitNameText = Label("UnitName", o);
			card.level = Label("Level", o);
			card.lifeValueText = Label("Life", o);
			card.attackValueText = Label("Attack", o);
			card.card = Picture("Card", o);
			card.stars = Node("Stars", o);
			for (int i = 1; i <= 3; i++)
			{
				Node("Star" + i, card.stars).AddComponent<Toggle>();
			}
			card.twitterShare = Button("Twitter", o, card, "OnClickTwitterShare");
			card.facebookShare = Button("Facebook", o, card, "OnClickFacebookShare");
			Button("Close", o, card, "Close");
			Dialog("ConfirmDialog", overlays);
		}

		/// <summary>
		/// A base of 500 life with its label; the enemy base's life comes from the stage file in a battle.
		/// </summary>
		internal static GameObject Base(string name, int layer, float x)
		{
			var o = Place(new GameObject(name), x);
			o.tag = "BaseCamp";
			o.layer = layer;
			o.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
			o.AddComponent<UnitLifeComponent>().maxLife = 500f;
			o.AddComponent<UnitLifeUIComponent>().uiPrefab = lifeLabel;
			return o;
		}

		static GameObject Place(GameObject o, float x)
		{
			o.transform.position = new Vector3(x, 0f, 0f);
			return o;
		}
	}
}
