/*
 * On spawn, adds coinDelta to the scene's CoinData.manaCoinDelta once, then destroys its own
 * GameObject.
 */
using UnityEngine;

public class ManaUnitController : MonoBehaviour {


	CoinData coin;

	public float coinDelta = 200f;

	void Start () {
		coin = GameObject.FindObjectOfType<CoinData> ();
		coin.manaCoinDelta += coinDelta;
		Destroy (gameObject);
	}

}
