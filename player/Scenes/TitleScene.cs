// The Title scene as the Unity project holds it: the UI manager with its page and overlay roots and loading
// canvas, the title page with its buttons, and the deck slot manager.
using UnityEngine;
using UnityEngine.UI;
using Daltavik.Data;
using static Player.Build;

namespace Player
{
	public static partial class TitleScene
	{
		/// <summary>
		/// Builds the Title scene's object tree: a canvas whose UI manager supplies the page and
		/// overlay roots, a tagged main camera, a deck manager, and the title page with its
		/// difficulty buttons, total-time labels and menu buttons, each wired by method name to the
		/// page controller. The page and overlay roots are then passed to the partial methods that
		/// add the other pages and overlays, and a dialog is added last.
		/// </summary>
		public static void Build()
		{
			var canvas = Node("Canvas");
			var ui = Manager(canvas);
			var pages = ui.root;
			var overlays = ui.overlayRoot;

			// The card detail overlay places its unit by the camera.
			var camera = new GameObject("Main Camera");
			// The tag is what lets Camera.main find this camera.
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();

			var decks = new GameObject("MultipleDeckManager").AddComponent<MultipleDeckManager>();
			decks.maxIndex = 5;

			var title = Node("Title", pages);
			var page = title.AddComponent<TitlePageController>();
			page.bgm = BGMData.UI;
			Difficulty(title, "Normal", StageQuestDataConstants.startNormalStageQuestData, StageQuestDataConstants.endNormalStageQuestData);
			Difficulty(title, "Hard", StageQuestDataConstants.startHardStageQuestData, StageQuestDataConstants.endHardStageQuestData);
			Difficulty(title, "Ex", StageQuestDataConstants.startExStageQuestData, StageQuestDataConstants.endExStageQuestData);
			// The global:: prefix is needed because inside this class the name Difficulty means
			// the method below, not the enum.
			TotalTime(title, "NormalTime", global::Difficulty.Normal);
			TotalTime(title, "HardTime", global::Difficulty.Hard);
			TotalTime(title, "ExTime", global::Difficulty.Ex);

			var deck = Button("Deck", title);
			var deckView = deck.gameObject.AddComponent<MultipleDeckView>();
			deckView.text = Label("Text", deck.gameObject);
			// Wired by method name, so the deck button calls the view's OnClick rather than the
			// page controller.
			deck.onClick.AddPersistentListener(deckView, "OnClick");

			Button("GameStart", title, page, "OnClickGameStart");
			Button("DeckEdit", title, page, "OnClickDeckEdit");
			Button("Options", title, page, "OnClickOptionButton");
			Button("Ranking", title, page, "OnClickRankingButton");
			Button("Shop", title, page, "OnClickShop");
			// The page controller keeps the debug button's object.
			page.DebugButton = Button("Debug", title, page, "OnClickDebugMenu").gameObject;

			AddStageQuestSelect(pages);
			AddDeckEdit(pages, overlays);
			AddShop(pages);
			AddOptions(overlays);
			AddPrompts(overlays);
			Dialog("Dialog", overlays);
		}

		// The other pages and overlays of the scene, each in its own file.
		static partial void AddStageQuestSelect(GameObject pages);
		static partial void AddDeckEdit(GameObject pages, GameObject overlays);
		static partial void AddShop(GameObject pages);
		static partial void AddOptions(GameObject overlays);
		static partial void AddPrompts(GameObject overlays);

		/// <summary>
		/// Adds a difficulty button whose off sprite is named after it plus "Off" (for "Hard",
		/// "HardOff") and whose stage range runs from start's stageId to end's.
		/// </summary>
		static void Difficulty(GameObject title, string name, StageQuestData start, StageQuestData end)
		{
			var b = Button(name, title);
			var d = b.gameObject.AddComponent<TitleDifficultyButton>();
			d.offImage = new Sprite(name + "Off");
			d.stageInfo = new StageQuestSelectController.StageQuestArguments { startStageId = start.stageId, endStageId = end.stageId };
		}

		/// <summary>
		/// Adds a label whose TotalTimeText shows the total time for the given difficulty.
		/// </summary>
		static void TotalTime(GameObject title, string name, global::Difficulty difficulty)
		{
			Label(name, title).gameObject.AddComponent<TotalTimeText>().difficulty = difficulty;
		}
	}
}
