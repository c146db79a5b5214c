/*
 * Keeps a reactive coin total that grows every frame, capped at maxCoin, and writes it to coinText
 * as "current/max" in whole numbers.
 */
using UnityEngine;
using System;
using UniRx;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine.UI;

public class CoinData : MonoBehaviour {
    [InspectorDisplay]
    public FloatReactiveProperty coin = new FloatReactiveProperty();
    public float maxCoin;
    public float getCoinDelta = 50;
    public float manaCoinDelta;
    public float coinScale = 1f;
    public Text coinText;

	// Use this for initialization
	void Start () {
        this.coin.Subscribe(x => {
            coinText.text = string.Empty + (int)x + "/" + (int)maxCoin;
        });
	}
	
	// Update is called once per frame
	void Update () {
        var calc = (getCoinDelta + manaCoinDelta) * TimeControl.Instance.GetDeltaTime() * coinScale;
        // With the deltas at 50 and 0, a scale of 1 and a 0.1 s step, the total rises by 5, and
        // Mathf.Min stops it at maxCoin.
        coin.Value = Mathf.Min(calc + coin.Value,maxCoin);
	}
}
