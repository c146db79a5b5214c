/*
 * Deck editing page. Show loads master units, the player's owned cards and the deck in the slot
 * chosen by MultipleDeckManager, seeding an initial deck when that slot is empty. It pairs each
 * row with its master unit by unit_id and builds two card lists. Clicking an owned card adds a
 * copy to deckData, clicking a deck card removes one, and each change rebuilds both lists and the
 * count label. Edits live only in memory until OnClickSave persists them, which requires exactly
 * maxDeckNum cards. A long press on either list opens the CardDetail overlay.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Daltavik.Database.Schema;
using Daltavik.Database;
using System;

public class DeckEditPageController : MonoBehaviour, IUIPageController
{
    public GameObject cardTemplate;
    public GameObject haveCardView;
    public ScrollRect haveCardViewScroll;
    public GameObject haveCardViewScrollLeft;
    public GameObject haveCardViewScrollRight;
    public GameObject DeckView;
    public ScrollRect deckViewScroll;
    public GameObject deckViewScrollLeft;
    public GameObject deckViewScrollRight;
    public Button sortButton;
    public List<Sprite> sortImageList;
    /// <summary>
    /// Serves both as the limit above which the count label turns red and as the exact total
    /// OnClickSave demands.
    /// </summary>
    public int maxDeckNum = 15;

    private List<HaveCardData> haveCards;
    private List<DeckCardData> deckData;
    public BGMData bgm = BGMData.UI;

    //デッキから下部渡すとだるいので
    private struct ClickArgument
    {
        public GameObject unitPrefab;
        public MstUnit unit;
        public int index;

        /// <summary>
        /// num means different things per sender: the owned count for an owned-card long press, the
        /// deck count for a deck-card click, and a level for a deck-card long press.
        /// </summary>
        public int num;
    }

    public void Show(System.Object d)
    {
        SoundManager.instance.PlayBGM(bgm);

        //load
        var unitData = PlayerCardDataModel.LoadMstUnit().ToList();
        // Each owned row is paired with the master row of the same unit_id; later code reads
        // mstUnit from every entry.
        haveCards = PlayerCardDataModel.LoadHaveCards()
            .Select(v => new HaveCardData
            {
                mstUnit = unitData.Find(u => u.unit_id == v.unit_id),
                tblUserUnit = v
            }).ToList();

        int index = MultipleDeckManager.instance.index;

        var deck = PlayerCardDataModel.GetDeck(index);

        // An empty slot gets the initial deck, and it is also inserted into the database so later
        // visits find stored rows.
        if (deck.Count() <= 0)
        {
            deck = PlayerCardDataModel.GetInitialDeck(index);

            PlayerCardDataModel.InsertInitialDeckData(index);
        }

        deckData = deck.Select(v => new DeckCardData
        {
            mstUnit = unitData.Find(u => u.unit_id == v.unit_id),
            tblUserDeck = v
        }).ToList();

        //sort
        SortCard(SortType.Rarity);

        //set sort button
        sortButton.onClick.RemoveAllListeners();

        // Captured by the listener, so it persists between clicks; it starts at 0 (Rarity) to
        // match the initial sort and cycles 1 Cost, 2 CardType, back to 0. RemoveAllListeners
        // above keeps listeners from stacking across repeated Show calls.
        int order = 0;
        sortButton.onClick.AddListener(() =>
        {
            SoundManager.instance.PlaySE(SoundManager.SEData.Decide);

            order++;

            if (order > 2)
            {
                order = 0;
            }

            SortCard((SortType)order);

            UpdateDeckEdit();
        });

        UpdateDeckEdit();

        // Both lists are scrolled back to their start whenever the page is shown.
        haveCardView.GetComponentInParent<ScrollRect>().horizontalNormalizedPosition = 0;
        DeckView.GetComponentInParent<ScrollRect>().horizontalNormalizedPosition = 0;
    }

    public void Hide()
    {
        // Clears is_new for every owned unit, so "New" badges appear only until the page is left
        // once.
        DataService.instance.connection.Execute("UPDATE t_user_unit SET is_new = 0;");
    }

    private enum SortType
    {
        Rarity,
        Cost,
        CardType,
    }

    //sortはstableで実装する
    private void SortCard(SortType order)
    {
        // LINQ OrderBy is stable; ThenBy by unit_id makes Rarity and Cost order fully determined,
        // while CardType ties on sort_type and rarity keep their previous relative order.
        switch (order)
        {
            case SortType.Cost:
                haveCards = haveCards.OrderBy(v => v.mstUnit.cost).ThenBy(v => v.mstUnit.unit_id).ToList();
                deckData = deckData.OrderBy(v => v.mstUnit.cost).ThenBy(v => v.mstUnit.unit_id).ToList();
                break;

            case SortType.CardType:
                haveCards = haveCards.OrderBy(v => v.mstUnit.sort_type).ThenBy(v => v.mstUnit.rarity).ToList();
                deckData = deckData.OrderBy(v => v.mstUnit.sort_type).ThenBy(v => v.mstUnit.rarity).ToList();

                break;
            default:
            case SortType.Rarity:
                haveCards = haveCards.OrderBy(v => v.mstUnit.rarity).ThenBy(v => v.mstUnit.unit_id).ToList();
                deckData = deckData.OrderBy(v => v.mstUnit.rarity).ThenBy(v => v.mstUnit.unit_id).ToList();
                break;
        }

        // sortImageList is indexed by the enum value, so it needs at least three sprites.
        sortButton.image.sprite = sortImageList[(int)order];
    }

    public void OnBack()
    {
        SoundManager.instance.PlayBGM(bgm);
    }

    private void UpdateDeckEdit()
    {
        SetHaveCardView(haveCardView, haveCards, deckData, "OnClickHaveCard", true);
        SetDeckCardView(DeckView, deckData, "OnClickDeckCard", true);

        // Sums num over all deck rows, e.g. rows of 5, 5 and 6 give 16, shown in red as "16/15"
        // when the limit is 15.
        var cardAllNum = deckData.Aggregate(0, (p, c) => p + c.tblUserDeck.num);

        if (cardAllNum > maxDeckNum)
        {
            gameObject.transform.Find("background/Save/CardNum").GetComponent<Text>().text = string.Format("<color=#FF0000>{0}</color>/{1}", cardAllNum, maxDeckNum);
        }
        else
        {
            gameObject.transform.Find("background/Save/CardNum").GetComponent<Text>().text = cardAllNum + "/" + maxDeckNum;
        }
    }

    private void SetHaveCardView(GameObject content, List<HaveCardData> cards, List<DeckCardData> deck, string methodName, bool setLongPressed)
    {
		//remove all
		for (int i = 0; i < content.transform.childCount; i++)
		{
            // Destroy is deferred, so childCount does not shrink during this loop and every old
            // child is removed.
            Destroy(content.transform.GetChild(i).gameObject);
		}

        int index = 0;
        cards.ForEach(v =>
        {
            var mu = v.mstUnit;
            // This list loads prefabs through Resources.Load on every rebuild, while the deck list
            // reads them from DataService.prefabCache.
            var unit = Resources.Load("Prefabs/Unit/" + mu.prefab) as GameObject;

            var obj = Instantiate(cardTemplate);

            //new
            obj.transform.FindChild("New").gameObject.SetActive(v.tblUserUnit.is_new);

			//onClick
            int capturedIndex = index;
			ExtButton button = obj.GetComponent<ExtButton>();

            // capturedIndex is a fresh copy per card, so each listener keeps its own position
            // rather than the final value of index.
            button.onClick.AddListener(() =>
            {
                var arg = new ClickArgument();

                arg.unitPrefab = unit;
                arg.unit = mu;
                arg.index = capturedIndex;

				// SendMessage dispatches by method name to this GameObject, here OnClickHaveCard
				// with a boxed ClickArgument.
				SendMessage(methodName, arg);
            });

            if (setLongPressed)
            {
                button.onLongPressed.AddListener(() =>
                {
                    var argLongTouch = new ClickArgument();

                    argLongTouch.unitPrefab = unit;
                    argLongTouch.unit = mu;
                    argLongTouch.index = capturedIndex;
                    // The owned count is passed on, and OnLongPressed uses arg.num as the level
                    // when looking up MstUnitLevelParameter.
                    argLongTouch.num = v.tblUserUnit.num;

                    SendMessage("OnLongPressed", argLongTouch);
                });
            }

            //icon
            obj.transform.FindChild("Image").GetComponent<Image>().sprite = unit.GetComponent<UnitCardComponent>().card;

            //num
            var deckCard = deck.Find(a => a.mstUnit.unit_id == v.mstUnit.unit_id);
            // The badge shows the copies not yet placed in the deck, e.g. 4 owned and 3 in the
            // deck gives "x1".
            var currentNum = (deckCard != null && deckCard.tblUserDeck != null) ? deckCard.tblUserDeck.num : 0;

            obj.transform.FindChild("Num").GetComponent<Text>().text = string.Format("x{0}", v.tblUserUnit.num - currentNum);

            //cost
            obj.transform.FindChild("Cost").GetComponent<Text>().text = unit.GetComponent<UnitCostController>().cost.ToString();

            // worldPositionStays is false, so the card takes its local layout under the content
            // object.
            obj.transform.SetParent(content.transform, false);

            index++;
        });
    }

    public void SetDeckCardView(GameObject content, List<DeckCardData> deck, string methodName, bool setLongPressed)
    {
		//remove all
		for (int i = 0; i < content.transform.childCount; i++)
		{
			Destroy(content.transform.GetChild(i).gameObject);
		}

        int index = 0;
        deck.ForEach(v =>
        {
            var mu = v.mstUnit;
            var unit = DataService.instance.prefabCache[mu.prefab];

            var obj = Instantiate(cardTemplate);

            //new
            obj.transform.FindChild("New").gameObject.SetActive(false);

			// onClicl
            int capturedIndex = index;

			ExtButton button = obj.GetComponent<ExtButton>();

            button.onClick.AddListener(() =>
            {
                var arg = new ClickArgument();

                arg.unitPrefab = unit;
                arg.unit = mu;
                arg.index = capturedIndex;
                // The deck count at the time the list was built; OnClickDeckCard reads the current
                // count from deckData instead.
                arg.num = v.tblUserDeck.num;

				SendMessage(methodName, arg);
            });

            if (setLongPressed)
            {
                button.onLongPressed.AddListener(() =>
                {
                    var argLongTouch = new ClickArgument();

                    argLongTouch.unitPrefab = unit;
                    argLongTouch.unit = mu;
                    argLongTouch.index = capturedIndex;
                    // Here num carries the level returned by LoadMstUnitLevelParameter for this
                    // unit, not a card count.
                    argLongTouch.num = PlayerCardDataModel.LoadMstUnitLevelParameter(argLongTouch.unit.unit_id).level;

                    SendMessage("OnLongPressed", argLongTouch);
                });
            }

            //icon
            obj.transform.FindChild("Image").GetComponent<Image>().sprite = unit.GetComponent<UnitCardComponent>().card;

            //num
            obj.transform.FindChild("Num").GetComponent<Text>().text = string.Format("x{0}", v.tblUserDeck.num);

            //cost
            obj.transform.FindChild("Cost").GetComponent<Text>().text = unit.GetComponent<UnitCostController>().cost.ToString();

            obj.transform.SetParent(content.transform, false);

            index++;
        });
    }

    private void OnClickHaveCard(ClickArgument arg)
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Card);

        var have = haveCards.Find(a => a.mstUnit.unit_id == arg.unit.unit_id);
        var deck = deckData.Find(a => a.mstUnit.unit_id == arg.unit.unit_id);

        // A unit not yet in the deck gets a new row in the current deck slot with one copy.
        if (deck == null)
        {
            var userDeck = new TblUserDeck();

            userDeck.deck_id = MultipleDeckManager.instance.index;
            userDeck.num = 1;
            userDeck.unit_id = arg.unit.unit_id;

            var add = new DeckCardData
            {
                mstUnit = arg.unit,
                tblUserDeck = userDeck
            };

            deckData.Add(add);
        }
        else
        {
            // Stops once every owned copy is used, e.g. 2 owned and 2 in the deck leaves the click
            // with no effect.
            if ((have.tblUserUnit.num - deck.tblUserDeck.num) <= 0)
            {
                return;
            }

            deck.tblUserDeck.num++;
        }

        UpdateDeckEdit();
    }

    private void OnClickDeckCard(ClickArgument arg)
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Card);

        var have = haveCards.Find(a => a.mstUnit.unit_id == arg.unit.unit_id);
        var deck = deckData.Find(a => a.mstUnit.unit_id == arg.unit.unit_id);

        if ((have.tblUserUnit.num - deck.tblUserDeck.num) < 0)
        {
            return;
        }

        deck.tblUserDeck.num--;

        // A row reaching zero is dropped, so no empty rows are saved.
        if (deck.tblUserDeck.num == 0)
        {
            deckData.Remove(deck);
        }

        UpdateDeckEdit();
    }

    private void OnLongPressed(ClickArgument arg)
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Window);

        // First throws if no parameter row matches this unit and arg.num as its level.
        var parameter = 
            DataService.instance.connection.Table<MstUnitLevelParameter>().Where(_ => _.unit_id == arg.unit.unit_id && _.level == arg.num).First();

        // Stats are written onto the prefab, which CardDetailController reads its numbers from;
        // the separate instance created below is only the display model.
        GameUtils.SetUnitParameter(arg.unitPrefab, parameter);

        int level =
            DataService.instance.connection.Table<TblUserUnit>().Where(_ => _.unit_id == arg.unit.unit_id).FirstOrDefault().num;

        CardDetailController.CardDetailData data = new CardDetailController.CardDetailData();

        data.level = level;
        data.rarity = arg.unit.rarity;
        data.unit = arg.unitPrefab;
        // A fresh instance whose gameplay components CardDetailController removes before showing
        // it.
        data.instance = Instantiate(Resources.Load<GameObject>("Prefabs/Unit/" + arg.unit.prefab));

        UIManager.instance.ShowOverlay("CardDetail", data);
    }

    public void OnClickSave()
    {
        int cardAllNum = deckData.Aggregate(0, (p, c) => p + c.tblUserDeck.num);

        // Too few and too many cards are both rejected; the dialog asks for a deck of exactly
        // maxDeckNum cards.
        if (cardAllNum != maxDeckNum)
        {
            SoundManager.instance.PlaySE(SoundManager.SEData.DeckError);
            UIManager.instance.ShowDialog(string.Format("デッキの枚数を{0}枚にしてください。", maxDeckNum));
            return;
        }
        else
        {
            SoundManager.instance.PlaySE(SoundManager.SEData.Decide);
            // Only the TblUserDeck rows are handed to UpdateDeckData, and the page then goes back.
            PlayerCardDataModel.UpdateDeckData(deckData.Select(v => v.tblUserDeck).ToList());
            UIManager.instance.Back();
        }
    }

    public void OnClickBack()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Cancel);
        UIManager.instance.Back();
    }

    public void OnHaveCardViewChangeScroll(Vector2 pos)
    {
        // The arrows show while there is more to scroll, e.g. at 0.05 the left arrow is hidden and
        // the right one shown.
        haveCardViewScrollLeft.SetActive(pos.x > 0.1);
        haveCardViewScrollRight.SetActive(pos.x < 0.9);
    }

    public void OnDeckCardViewChangeScroll(Vector2 pos)
    {
        deckViewScrollLeft.SetActive(pos.x > 0.1);
        deckViewScrollRight.SetActive(pos.x < 0.9);
    }

    public class HaveCardData
    {
        public MstUnit mstUnit;
        public TblUserUnit tblUserUnit;
    }

    public class DeckCardData
    {
        public MstUnit mstUnit;
        public TblUserDeck tblUserDeck;
    }
}
