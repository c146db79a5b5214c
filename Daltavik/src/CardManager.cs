/*
 * Deals unit cards in battle. Start expands the chosen deck, or the initial deck when that has no
 * rows, into one unit ID per copy. Draw pops IDs from a shuffled pile that is rebuilt from the
 * deck whenever it is empty, and records each ID in hand at its button's index. A tap that the
 * coins cover spawns the unit at the player's base, registers its life in unitLifeCache and
 * refills the same button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Daltavik.Database.Schema;

/// <summary>
/// バトルのカード。山札から手札のボタンに配り、タップでユニットを出す
/// </summary>
public class CardManager : SingletonMonoBehavibour<CardManager> {

	/// <summary>
	/// インスタンスIDごとのユニットの体力(敵と出したユニット)
	/// </summary>
	public Dictionary<int, UnitLifeComponent> unitLifeCache = new Dictionary<int, UnitLifeComponent>();

	/// <summary>
	/// 手札のボタン(並び順がindex)
	/// </summary>
	public List<CardButton> cardButtons = new List<CardButton>();

	// デッキ(ユニットIDを枚数分)と山札
	StackList deck = new StackList();
	/// <summary>
	/// Only pile is ever popped; deck keeps the full list so the pile can be copied from it again.
	/// </summary>
	StackList pile = new StackList();
	// 手札のユニットID(ボタンのindex順)
	List<int> hand = new List<int>();
	CoinData coinData;
	Transform playerBase;

	void Start () {
		coinData = FindObjectOfType<CoinData>();
		playerBase = FindObjectOfType<PlayerController>().transform;

		// 選択中のデッキ、空なら初期デッキ
		int deckIndex = MultipleDeckManager.instance.index;
		var rows = PlayerCardDataModel.GetDeck(deckIndex).ToList();
		if (rows.Count == 0) {
			rows = PlayerCardDataModel.GetInitialDeck(deckIndex).ToList();
		}
		// For example, rows (unit 3, num 2) and (unit 5, num 1) give a deck of 3, 3, 5.
		rows.ForEach(r => {
			for (int i = 0; i < r.num; i++) {
				deck.Push(r.unit_id);
			}
		});

		for (int i = 0; i < cardButtons.Count; i++) {
			CardButton card = cardButtons[i];
			card.index = i;
			// This placeholder lets Draw write hand[card.index], because slot i exists once it is
			// added.
			hand.Add(0);
			// card is a new local on each pass, so every listener gets its own button.
			card.onClick.AddListener(() => OnClickCard(card));
			Draw(card);
		}
	}

	/// <summary>
	/// 山札から一枚引いてボタンに設定する。山札が空ならデッキから作り直す
	/// </summary>
	void Draw(CardButton card) {
		if (pile.isEmpty()) {
			pile = deck.Copy();
			pile.Shuffle();
		}
		int unitId = pile.Pop();
		MstUnit unit = DataService.instance.connection.Find<MstUnit>(unitId);
		GameObject prefab = LoadPrefab(unit.prefab);

		hand[card.index] = unitId;
		card.data = prefab;
		card.cost = prefab.GetComponent<UnitCostController>().cost;
		card.image.sprite = prefab.GetComponent<UnitCardComponent>().card;
		card.GetComponentInChildren<Text>().text = card.cost.ToString();
	}

	GameObject LoadPrefab(string name) {
		var cache = DataService.instance.prefabCache;
		if (!cache.ContainsKey(name)) {
			cache.Add(name, Resources.Load("Prefabs/Unit/" + name) as GameObject);
		}
		return cache[name];
	}

	/// <summary>
	/// コインが足りればユニットを自陣に出してコストを払い、次のカードを引く
	/// </summary>
	void OnClickCard(CardButton card) {
		var costController = card.data.GetComponent<UnitCostController>();
		if (!costController.EnableCreateUnit(coinData.coin.Value)) {
			return;
		}
		coinData.coin.Value = costController.CulcurateCost(coinData.coin.Value);

		GameObject unit = Instantiate(card.data);
		unit.transform.position = playerBase.position;
		// hand[card.index] must be read here, before Draw at the end overwrites it with the next
		// card's ID.
		GameUtils.SetUnitParameter(unit, PlayerCardDataModel.LoadMstUnitLevelParameter(hand[card.index]));
		unitLifeCache.Add(unit.GetInstanceID(), unit.GetComponent<UnitLifeComponent>());

		Draw(card);
	}
}
