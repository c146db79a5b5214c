/*
 * Binds PlayerData to the UI: coin and life changes rewrite their Text labels, and each button
 * click adds 100 coins.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PlayerViewModel : MonoBehaviour {
	public Text coinText;
	public Text LifeText;
	public Button addCoinButton;
	public PlayerData model;

	// Use this for initialization
	void Start () {
		model.Coin
			.Subscribe((a) => { coinText.text = "" + a; });
		model.Life
			.Subscribe((a) => { LifeText.text = "life" + a; });
		addCoinButton
			.OnClickAsObservable()
			.Subscribe((_) => { model.Coin.Value += 100; });
	}
}
