using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PurchasingView : MonoBehaviour {
	
	public GameObject listItemPrefab;
	public ScrollRect scroll;
	Purchasing purchase;
	
	void Awake(){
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
		children.ForEach (child => Destroy (child));
		
		foreach (var item in list) {
			var item2 = Instantiate (listItemPrefab) as GameObject;
			var item3 = item;
			var lView = item2.GetComponent<ListItemView> ();
			lView.SetOnClickListener (() => {
				purchase.purchasingCallback = (res, receipt) => {
					if (!res.HasValue) {
						lView.button.enabled = false;
						Save (receipt);
					}
				};
				purchase.InitialPurchase (item3);
				
			});
			lView.UpdateUI (item);
			lView.transform.SetParent (scroll.content.transform, false);
		}
	}
	
	void Save(string json){
		var path = System.IO.Path.Combine (Application.persistentDataPath, "save.json");
		var after = Crypt.Encrypt (json);
		var after2 = Crypt.XORIt (Application.bundleIdentifier, after);
		System.IO.File.WriteAllText (path, after2);
	}
	
	string Load(){
		var path = System.IO.Path.Combine (Application.persistentDataPath, "save.json");
		if (!System.IO.File.Exists (path)) {
			return null;
		}
		var json = System.IO.File.ReadAllText (path);
		json = Crypt.XORIt (Application.bundleIdentifier, json);
		json = Crypt.Decrypt (json);
		return json;
	}
}
