/*
 * Drives the deck editor page from the title and checks both the shown lists and the stored decks.
 * The editor lists owned cards (HaveCards, with the copies not yet in the deck) and the current
 * slot's deck (DeckCards); taps move a copy between them, a hold opens the card's detail, and only
 * Save writes the slot through PlayerCardDataModel. Cards, Press and Deck read a list's texts,
 * press its i-th card, and render a slot as sorted unit-by-count pairs so whole decks compare as
 * one string.
 */
using System.Linq;
using Daltavik.Database.Schema;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Daltavik.Tests
{
	public class DeckEditTests
	{
		const string Page = "Canvas/Pages/DeckEdit/";

		static void Open()
		{
			Play.Do("tap Canvas/Pages/Title/DeckEdit");
		}

		// A child text of every card in a list ("HaveCards" or "DeckCards"), in the order shown.
		static string[] Cards(string list, string child)
		{
			return Play.Find(Page + list + "/Content").transform.Children().Select(c => c.transform.Find(child).GetComponent<Text>().text).ToArray();
		}

		// The player's tap or hold on the i-th card of a list.
		static void Press(string list, int i, string command = "tap")
		{
			// The first card is addressed as Card(Clone) and later ones as Card(Clone)#n with n
			// one above the index, so i 6 gives Card(Clone)#7.
			Play.Do(command + " " + Page + list + "/Content/Card(Clone)" + (i > 0 ? "#" + (i + 1) : ""));
		}

		static string Deck(int slot)
		{
			// An empty slot gives an empty string.
			return string.Join(",", PlayerCardDataModel.GetDeck(slot).OrderBy(d => d.unit_id).Select(d => d.unit_id + "x" + d.num));
		}

		/// <summary>
		/// The counts add up to 3+3+3+3+2+1+5 = 20, the size the save button shows as 20/20.
		/// </summary>
		const string Initial = "7x3,9x3,11x3,13x3,15x2,17x1,19x5";

		[Fact]
		public void AFreshSlotShowsTheInitialDeckAndNoCopiesLeft()
		{
			Play.Start();
			Open();

			// Every unit's prefab must be in DataService's cache before the lists are checked.
			Assert.All(DataService.instance.connection.Table<MstUnit>().ToList(), u => Assert.NotNull(DataService.instance.prefabCache[u.prefab]));
			Assert.Equal("20/20", Play.Text(Page + "background/Save/CardNum"));
			// Rarity order: Soldier, Lancer, Miner, Archer, Mage, Healer, Fireball.
			Assert.Equal(new[] { "100", "150", "50", "200", "250", "300", "400" }, Cards("DeckCards", "Cost"));
			Assert.Equal(new[] { "x3", "x3", "x5", "x3", "x3", "x2", "x1" }, Cards("DeckCards", "Num"));
			Assert.Equal(new[] { "100", "150", "50", "200", "250", "300", "400" }, Cards("HaveCards", "Cost"));
			// Each unit is owned exactly as many times as the initial deck holds it, so no copy is
			// left to add.
			Assert.All(Cards("HaveCards", "Num"), n => Assert.Equal("x0", n));
			var soldier = Resources.Load<GameObject>("Prefabs/Unit/Soldier").GetComponent<UnitCardComponent>().card;
			Assert.Same(soldier, Play.Find(Page + "HaveCards/Content/Card(Clone)/Image").GetComponent<Image>().sprite);
			Assert.Equal(Initial, Deck(1));
		}

		[Fact]
		public void CopiesMoveWithinWhatIsOwned()
		{
			Play.Start();
			// Owning four Soldiers against three in the deck leaves one spare.
			DataService.instance.connection.Execute("UPDATE t_user_unit SET num = ? WHERE unit_id = ?", 4, 7);
			Open();
			Assert.Equal("x1", Cards("HaveCards", "Num")[0]);

			// The first tap moves the spare; the second finds x0 and moves nothing, so the deck
			// stops at x4.
			Press("HaveCards", 0);
			Press("HaveCards", 0);
			Assert.Equal("x4", Cards("DeckCards", "Num")[0]);
			Assert.Equal("x0", Cards("HaveCards", "Num")[0]);
			// 21 is over the size of 20 and is wrapped in red rich-text colour tags.
			Assert.Equal("<color=#FF0000>21</color>/20", Play.Text(Page + "background/Save/CardNum"));

			// The last copy of a card leaves the deck, and comes back from the owned list.
			Press("DeckCards", 6);
			// Index 6 is the Fireball, the deck's only single copy; removing it leaves six entries
			// and one free copy at the same index of the owned list.
			Assert.Equal(6, Cards("DeckCards", "Num").Length);
			Assert.Equal("x1", Cards("HaveCards", "Num")[6]);
			Press("HaveCards", 6);
			Assert.Equal("400", Cards("DeckCards", "Cost")[6]);
			Assert.Equal("x1", Cards("DeckCards", "Num")[6]);
			// Nothing was saved, so the stored slot still holds the initial deck.
			Assert.Equal(Initial, Deck(1));
		}

		[Fact]
		public void ASaveNeedsTheDeckSizeAndReplacesOnlyThatSlot()
		{
			Play.Start();
			var con = DataService.instance.connection;
			// Unit 21, owned once and new, is the one extra card; slot 2 gets the initial deck so
			// the save can be shown to leave it alone.
			con.Insert(new TblUserUnit { unit_id = 21, num = 1, is_new = true });
			PlayerCardDataModel.InsertInitialDeckData(2);
			Open();
			var news = Play.Find(Page + "HaveCards/Content").transform.Children().Select(c => c.transform.Find("New").gameObject.activeSelf).ToArray();
			// Only the new unit, sixth in the owned list, shows its New mark.
			Assert.Equal(new[] { false, false, false, false, false, true, false, false }, news);

			// One Soldier out leaves 19; Save refuses with a dialog and the DeckError sound, and
			// the stored slot is unchanged.
			Press("DeckCards", 0);
			Play.Do("tap " + Page + "background/Save");
			Assert.Equal("デッキの枚数を20枚にしてください。", Play.Text("Canvas/Overlays/Dialog/Text"));
			Assert.True(Play.Printed("[sound] play DeckError"));
			Assert.Equal(Initial, Deck(1));

			Play.Do("tap Canvas/Overlays/Dialog/OK");
			// Adding unit 21 makes 20 again; this save returns to the title, writes 7x2 plus 21x1
			// to slot 1 only, and clears every is_new flag.
			Press("HaveCards", 5);
			Play.Do("tap " + Page + "background/Save");
			Assert.True(Play.Find("Canvas/Pages/Title").activeSelf);
			Assert.False(Play.Find("Canvas/Pages").transform.Find("DeckEdit").gameObject.activeSelf);
			Assert.Equal("7x2,9x3,11x3,13x3,15x2,17x1,19x5,21x1", Deck(1));
			Assert.Equal(Initial, Deck(2));
			Assert.Equal(0, con.ExecuteScalar<int>("SELECT COUNT(*) FROM t_user_unit WHERE is_new = ?", 1));
		}

		[Fact]
		public void ALongPressShowsTheCardAtItsLevelAndDoesNotClick()
		{
			Play.Start();
			// Soldier's level-3 range is set to 2.5 to see how a fraction is shown.
			DataService.instance.connection.Execute("UPDATE m_unit_level_parameter SET range = ? WHERE unit_id = ? AND level = ?", 2.5, 7, 3);
			Open();
			const string info = "Canvas/Overlays/CardDetail/Info/";

			// Soldier, 3 owned: level 3, its fractional range shown whole.
			Press("HaveCards", 0, "hold");
			Assert.Equal(Resources.Load<GameObject>("Prefabs/Unit/Soldier").GetComponent<UnitCardComponent>().unitName, Play.Text(info + "Name"));
			Assert.Equal("Lv.3", Play.Text(info + "Level"));
			Assert.Equal("100", Play.Text(info + "Cost"));
			Assert.Equal("14", Play.Text(info + "UnitAttack/Value"));
			Assert.Equal("140", Play.Text(info + "UnitLife/Value"));
			Assert.Equal("4", Play.Text(info + "UnitDefense/Value"));
			Assert.Equal("<color=#91A2F7>0</color>", Play.Text(info + "UnitMDef/Value"));
			Assert.Equal("10", Play.Text(info + "UnitAgility/Value"));
			Assert.Equal("2", Play.Text(info + "UnitRange/Value"));
			Assert.Equal(new[] { true, false, false }, Play.Find(info + "Rarity").transform.Children().Select(t => t.GetComponent<Toggle>().interactable).ToArray());
			// The hold changed neither the count nor the deck, so it did not act as a tap.
			Assert.Equal("20/20", Play.Text(Page + "background/Save/CardNum"));
			Assert.Equal("x3", Cards("DeckCards", "Num")[0]);

			Play.Do("tap Canvas/Overlays/CardDetail/Back");
			Assert.False(Play.Find("Canvas/Overlays").transform.Find("CardDetail").gameObject.activeSelf);
			// Closing the detail leaves no UnitCardComponent in the scene.
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<UnitCardComponent>());

			// Lancer from the deck: its range from its level.
			Press("DeckCards", 1, "hold");
			// Index 1 of the deck is the Lancer, whose own level-3 row gives life 170.
			Assert.Equal("Lv.3", Play.Text(info + "Level"));
			Assert.Equal("170", Play.Text(info + "UnitLife/Value"));
			Assert.Equal("2", Play.Text(info + "UnitRange/Value"));
		}

		[Fact]
		public void TheSortButtonCyclesRarityCostAndType()
		{
			Play.Start();
			Open();
			var sort = Play.Find(Page + "Sort").GetComponent<Button>();

			// Each tap advances rarity, cost, type and back to rarity; the button's sprite names
			// the current order.
			Play.Do("tap " + Page + "Sort");
			Assert.Equal("SortCost", sort.image.sprite.name);
			Assert.Equal(new[] { "50", "100", "150", "200", "250", "300", "400" }, Cards("HaveCards", "Cost"));
			Assert.Equal(new[] { "50", "100", "150", "200", "250", "300", "400" }, Cards("DeckCards", "Cost"));
			Play.Do("tap " + Page + "Sort");
			Assert.Equal("SortType", sort.image.sprite.name);
			// By type the Miner's 50 comes last.
			Assert.Equal(new[] { "100", "150", "200", "250", "300", "400", "50" }, Cards("DeckCards", "Cost"));
			Play.Do("tap " + Page + "Sort");
			Assert.Equal("SortRarity", sort.image.sprite.name);
			Assert.Equal(new[] { "100", "150", "50", "200", "250", "300", "400" }, Cards("HaveCards", "Cost"));

			// Opening again starts from rarity, and one tap goes to cost.
			Play.Do("tap " + Page + "Sort", "tap " + Page + "Back");
			// The page was left in cost order, yet reopening starts again at rarity.
			Open();
			Assert.Equal("SortRarity", sort.image.sprite.name);
			Play.Do("tap " + Page + "Sort");
			Assert.Equal("SortCost", sort.image.sprite.name);
		}

		[Fact]
		public void TheSlotButtonCyclesAndIsRemembered()
		{
			Play.Start();
			Play.Do("tap Canvas/Pages/Title/Deck");
			// The tap moves from slot 1 to slot 2; opening the editor fills slot 2 with the
			// initial deck, while slot 1, never opened, stays empty.
			Assert.Equal("デッキ2選択中", Play.Text("Canvas/Pages/Title/Deck/Text"));
			Open();
			Assert.Equal(Initial, Deck(2));
			Assert.Equal("", Deck(1));
			Play.Do("tap " + Page + "Back");

			// There are five slots: three more taps reach 5, the next wraps to 1, and one more
			// returns to 2.
			Play.Do("tap Canvas/Pages/Title/Deck", "tap Canvas/Pages/Title/Deck", "tap Canvas/Pages/Title/Deck");
			Assert.Equal("デッキ5選択中", Play.Text("Canvas/Pages/Title/Deck/Text"));
			Play.Do("tap Canvas/Pages/Title/Deck");
			Assert.Equal("デッキ1選択中", Play.Text("Canvas/Pages/Title/Deck/Text"));
			Play.Do("tap Canvas/Pages/Title/Deck");

			// Booting again reads DECK_INDEX from PlayerPrefs, so slot 2 is still selected.
			Player.Game.Boot();
			Assert.Equal(2, PlayerPrefs.GetInt("DECK_INDEX"));
			Assert.Equal("デッキ2選択中", Play.Text("Canvas/Pages/Title/Deck/Text"));
		}
	}
}
