// The Title scene's deck edit page (owned and deck cards in scroll views, sort, save, back), the card detail overlay
// that a long press opens.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
	public static partial class TitleScene
	{
		static partial void AddDeckEdit(GameObject pages, GameObject overlays)
		{
			var o = Node("DeckEdit", pages, false);
			var page = o.AddComponent<DeckEditPageController>();
			page.cardTemplate = Engine.Prefab(() =>
			{
				var card = Button<ExtButton>("Card", null).gameObject;
				Picture("New", card);
				Picture("Image", card);
				Label("Num", card);
				Label("Cost", card);
				return card;
			});
			page.haveCardView = Cards(o, "HaveCards", page, "OnHaveCardViewChangeScroll", out page.haveCardViewScroll, out page.haveCardViewScrollLeft, out page.haveCardViewScrollRight);
			page.DeckView = Cards(o, "DeckCards", page, "OnDeckCardViewChangeScroll", out page.deckViewScroll, out page.deckViewScrollLeft, out page.deckViewScrollRight);
			page.sortButton = Button("Sort", o);
			page.sortImageList = new List<Sprite> { new Sprite("SortRarity"), new Sprite("SortCost"), new Sprite("SortType") };
			// The initial deck's size, so that deck can be saved as it is.
			page.maxDeckNum = PlayerCardDataModel.GetInitialDeck(0).Sum(d => d.num);
			var save = Button("Save", Node("background", o), page, "OnClickSave");
			Label("CardNum", save.gameObject);
			Button("Back", o, page, "OnClickBack");

			var detail = Node("CardDetail", overlays, false).AddComponent<CardDetailController>();
			var info = detail.cardInfoFrame = Node("Info", detail.gameObject);
			foreach (var name in new[] { "Name", "Comment", "Level", "Cost" })
			{
				Label(name, info);
			}
			foreach (var name in new[] { "UnitAttack", "UnitLife", "UnitRange", "UnitAgility", "UnitDefense", "UnitMDef" })
			{
				Label("Value", Node(name, info));
			}
			var rarity = Node("Rarity", info);
			for (int i = 1; i <= 3; i++)
			{
				Node(i.ToString(), rarity).AddComponent<Toggle>();
			}
			Button("Back", detail.gameObject, detail, "OnClickBack");
		}

		/// <summary>
		/// A scroll view with its content (given back) and left and right arrows; a scroll calls the page's method.
		/// </summary>
		static GameObject Cards(GameObject page, string name, DeckEditPageController target, string method, out ScrollRect scroll, out GameObject left, out GameObject right)
		{
			var view = Node(name, page);
			scroll = view.AddComponent<ScrollRect>();
			var content = Node("Content", view);
			scroll.content = (RectTransform)content.transform;
			scroll.onValueChanged.AddPersistentListener(target, method);
			left = Node("Left", view, false);
			right = Node("Right", view);
			return content;
		}
	}
}
