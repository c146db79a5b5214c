/*
 * Shows one store product as a row with its title, description and price, and wires the row's
 * button to a click action set beforehand.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class ListItemView : MonoBehaviour {

	public Text itemName;
	public Text explanation;
	public Text price;
	public Button button;

	public UnityAction callback;

	public void SetOnClickListener(UnityAction callback){
		this.callback = callback;
	}
	 
	
	public void UpdateUI(Product item){
		this.itemName.text = item.metadata.localizedTitle;
		this.explanation.text = item.metadata.localizedDescription;
		// Shows both price forms: a price string of ¥120 and a price of 120 give ¥120(120).
		this.price.text = string.Format("{0}({1})", item.metadata.localizedPriceString, item.metadata.localizedPrice);
		
		this.button.onClick.RemoveAllListeners();
		// Adds the callback held at this moment, so SetOnClickListener must run before UpdateUI.
		this.button.onClick.AddListener (callback);
	}
}
