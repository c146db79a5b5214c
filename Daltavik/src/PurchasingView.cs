/*
 * Builds the purchase screen. On Awake it starts store initialization, and when that succeeds it
 * fills the scroll list with one row per product; clicking a row starts a purchase and saves the
 * receipt on success.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PurchasingView : MonoBehaviour {
	
	public GameObject listItemPrefab;
	public ScrollRect scroll;
	Purchasing purchase;
	
	void Awake(){
		// In both callbacks a null failure reason means success.
		purchase = new Purchasing ((res) => {
			if (res.HasValue) {
			} else {
				UpdateUI ();
			}
		}, (r, receipt) => {
			if (!r.HasValue) {
				Save (receipt);
			} else {
			}
		});
		purchase.Initialize ();
		this.Load ();
	}
	
	void UpdateUI(){
		Product[] list = purchase.GetAllProduct ();
		var children = new List<GameObject> ();
		foreach (Transform child in scroll.content.transform) {
			children.Add (child.gameObject);
		}
		// Removes the old rows before adding new ones, so a repeat call does not duplicate them.
		children.ForEach (child => Destroy (child));
		
		foreach (var item in list) {
			var itemObject = Instantiate (listItemPrefab);
			var product = item;
			var lView = itemObject.GetComponent<ListItemView> ();
			lView.SetOnClickListener (() => {
				// Each click replaces the shared purchase callback, so on success only the row
				// clicked last is disabled.
				purchase.purchasingCallback = (res, receipt) => {
					if (!res.HasValue) {
						lView.button.enabled = false;
						Save (receipt);
					}
				};
				purchase.InitialPurchase (product);
				
			});
			lView.UpdateUI (item);
			// Passing false keeps the row's local layout relative to the scroll content instead of
			// its world position.
			lView.transform.SetParent (scroll.content.transform, false);
		}
	}
	
	void Save(string json){
		PurchasingManager.SaveReceipt (json);
	}
	
	string Load(){
		return PurchasingManager.LoadReceipt ();
	}
}
