using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the coin text only; nothing is set on start.
/// </summary>
public class CoinView : MonoBehaviour {
	public Text coinText;
	// Use this for initialization
	void Start () {
	
	}
}
