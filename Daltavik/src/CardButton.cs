/*
 * Button that turns interactable on or off depending on whether the coin total in the CoinData on
 * the "GameManager"-tagged object has reached cost.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CardButton : Button
{
    public int index = 0;
    public GameObject data;
    public int cost;

    protected override void Start()
    {
        base.Start();
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<CoinData>().coin.Subscribe(v => {
            // With cost 30, a total of 29.5 turns the button off and a total of 30 turns it back
            // on.
            if (v < cost && interactable)
            {
                interactable = false;
            }
            else if (v >= cost)
            {
                interactable = true;
            }
        }).AddTo(gameObject);
    }
}
