/*
 * Database access for the player's owned units, unit master data, level parameters and decks, all
 * through DataService.instance.connection. Decks are rows of deck_id, unit_id and num. A deck is
 * saved by deleting all its rows and inserting the new list, and a starting deck of seven fixed
 * rows can be built or inserted.
 */
using Daltavik.Data;
using UnityEngine;
using System.Collections.Generic;
using SQLite4Unity3d;
using Daltavik.Database.Schema;
using System.Linq;

public class PlayerCardDataModel {
	//持ってるカード取得する
	public static IEnumerable<TblUserUnit> LoadHaveCards() {
		return DataService.instance.connection.Table<TblUserUnit>();
	}

	//マスターデータ全部取得する
	public static IEnumerable<MstUnit> LoadMstUnit() {
		return DataService.instance.connection.Table<MstUnit>();
	}

	//ユニットのレベルパラメーターを取得
	public static MstUnitLevelParameter LoadMstUnitLevelParameter(int level, int unit_id)
	{
		return DataService.instance.connection.Table<MstUnitLevelParameter>()
			.Where (_ => (unit_id == _.unit_id && _.level == level)).FirstOrDefault ();
	}

	public static MstUnitLevelParameter LoadMstUnitLevelParameter(int unit_id)
	{
		TblUserUnit unit = DataService.instance.connection.Table<TblUserUnit>()
			.Where (_ => (_.unit_id == unit_id)).First ();
		// Uses the owned unit's num as the level; First throws if the player has no row for
		// unit_id.
		return LoadMstUnitLevelParameter (unit.num, unit.unit_id);
	}

	// DBから読み込まれてるデッキデータをのデータをそのままツールチップで使用してるため一旦オブジェクトのアドレスがなくなってしまう
	public static void UpdateDeckData(List<TblUserDeck> deck)
	{
		SQLiteConnection con = DataService.instance.connection;
		// deck_id comes from the first row, so the list must be non-empty and hold a single deck;
		// all stored rows of that deck are replaced.
		int deck_id = deck [0].deck_id;
		DataService.instance.connection.Execute ("DELETE FROM t_user_deck WHERE deck_id = ?;", deck_id);
		con.InsertAll (deck);
	}

	//デッキデータを呼び出す
	public static IEnumerable<TblUserDeck> GetDeck(int index) {
		return DataService.instance.connection.Table<TblUserDeck>().Where(v => v.deck_id == index);
	}

	//初回起動時にデッキデータを作成する
	public static IEnumerable<TblUserDeck> GetInitialDeck(int deck_id)
	{
		// 初期のカード配置を増やす場合はここで行う
		var results = new List<TblUserDeck>();
		// Seven rows whose num values sum to 20: unit 19 x5, units 7, 9, 11 and 13 x3, unit 15 x2,
		// unit 17 x1.
		results.Add(CreateInstance(deck_id, 19, 5));
		results.Add(CreateInstance(deck_id, 7, 3));
		results.Add(CreateInstance(deck_id, 9, 3));
		results.Add(CreateInstance(deck_id, 11, 3));
		results.Add(CreateInstance(deck_id, 13,  3));
		results.Add(CreateInstance(deck_id, 15, 2));
		results.Add(CreateInstance(deck_id, 17, 1));
		return results;
	}

	//初回起動時にデッキデータを作成する
	public static void InsertInitialDeckData(int index) {
		List<TblUserDeck> results = new List<TblUserDeck>();

		results.Add(CreateInstance(index, 19, 5));
		results.Add(CreateInstance(index, 7, 3));
		results.Add(CreateInstance(index, 9, 3));
		results.Add(CreateInstance(index, 11, 3));
		results.Add(CreateInstance(index, 13, 3));
		results.Add(CreateInstance(index, 15, 2));
		results.Add(CreateInstance(index, 17, 1));

		// Writes the same seven rows as GetInitialDeck straight into the table.
		DataService.instance.connection.InsertAll(results);
	}

	static TblUserDeck CreateInstance(int deckId, int unit_id, int num) {
		TblUserDeck result = new TblUserDeck ();

		result.deck_id = deckId;
		result.unit_id = unit_id;
		result.num = num;

		return result;
	}

}
