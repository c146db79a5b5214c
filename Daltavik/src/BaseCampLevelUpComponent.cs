/*
 * Sells base-camp upgrades in order from levelUpDataList, with level as the index of the next one
 * to buy. Start finds the CoinData and keeps LevelUpButton interactable only while the coins cover
 * the next cost. LevelUp rechecks the bounds and funds, spends the coins, raises maxCoin and sets
 * manaCoinDelta before moving level on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;

public class BaseCampLevelUpComponent : MonoBehaviour {

	[System.Serializable]
	public class LevelUpData {

		public int cost;

		public float coinDelta;

		public float plusMaxCoin;
		
	}


	public Text costText, levelText;

	public Button LevelUpButton;

	int level = 0;

	public List<LevelUpData> levelUpDataList = new List<LevelUpData>();

	CoinData coin;

	// Use this for initialization
	void Start () {
		coin = GameObject.FindObjectOfType<CoinData>();
		coin.coin.Subscribe(a => {
			if (levelUpDataList.Count > level) {
				var data = levelUpDataList[level];
				LevelUpButton.interactable = a >= data.cost;
			}
		});
		UpdateText();
	}

	public void LevelUp() {
		if (level < levelUpDataList.Count && coin.coin.Value >= levelUpDataList[level].cost) {
			SoundManager.instance.PlaySE(SoundManager.SEData.UnitIncomeUp);
			coin.coin.Value -= levelUpDataList[level].cost;
			coin.maxCoin += levelUpDataList[level].plusMaxCoin;
			// Replaces manaCoinDelta with this entry's coinDelta rather than adding to it.
			coin.manaCoinDelta = levelUpDataList[level].coinDelta;
			level++;
		}
		UpdateText();
	}



	void UpdateText() {
		// The shown level is one-based, so level 0 displays 1; once every entry is bought, the
		// cost reads Max.
		levelText.text = "" + (level + 1);
		if (levelUpDataList.Count <= level) {
			costText.text = "Max";
		} else {
			costText.text = "" + levelUpDataList[level].cost;
		}
	}



}
