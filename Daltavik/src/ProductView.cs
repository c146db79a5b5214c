/*
 * Fills one shop row from a purchasing Product. An item already bought shows "purchased" text,
 * hides its price and cannot be clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class ProductView : MonoBehaviour {
	public Text itemName;
	public Text price;

	public Text buyText;

	public Button button;

	public void UpdateView(Product p,bool hasBought,UnityAction onclick){
		itemName.text = p.metadata.localizedTitle;
		price.gameObject.SetActive (!hasBought);
		price.text = p.metadata.localizedPriceString;

		buyText.text = hasBought ? "購入済み" : "購入する";

		// Old listeners are cleared first, so calling UpdateView again does not stack click
		// handlers.
		button.onClick.RemoveAllListeners ();
		button.interactable = !hasBought;
		if (!hasBought) {
			button.onClick.AddListener (onclick);
		}
	}
}
