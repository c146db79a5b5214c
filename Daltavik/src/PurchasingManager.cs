using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The one shared store manager: starts the store once through Purchasing, buys and restores,
/// and keeps the receipt of a purchase that went through in save.json.
/// </summary>
public class PurchasingManager
{
	static PurchasingManager instance;

	Purchasing purchasing;
	bool initialized;

	/// The failure of the store's start, if any.
	public InitializationFailureReason? error;

	public static PurchasingManager CreateInstance()
	{
		if (instance == null) {
			instance = new PurchasingManager();
		}
		return instance;
	}

	/// <summary>
	/// Starts the store on the first call only. The callback hears of a failure to start; a start
	/// that goes through only makes IsInitialized true.
	/// </summary>
	public void Intialize(Action<InitializationFailureReason?> callback)
	{
		if (purchasing != null) {
			return;
		}
		purchasing = new Purchasing(reason => {
			error = reason;
			initialized = true;
			if (reason.HasValue && callback != null) {
				callback(reason);
			}
		}, null);
		purchasing.Initialize();
	}

	public bool IsInitialized()
	{
		return initialized;
	}

	public Product[] GetAllProduct()
	{
		return purchasing.GetAllProduct();
	}

	/// <summary>
	/// Buys the product; the receipt of a purchase that went through is saved before the callback.
	/// </summary>
	public void InitialPurchase(Product product, Action<PurchaseFailureReason?> callback)
	{
		purchasing.purchasingCallback = SaveAndCall(callback);
		purchasing.InitialPurchase(product);
	}

	/// <summary>
	/// Restores through the store; each restored purchase is saved and told to purchaseCallback.
	/// </summary>
	public void Restore(Action<bool> restoreCallback, Action<PurchaseFailureReason?> purchaseCallback)
	{
		purchasing.purchasingCallback = SaveAndCall(purchaseCallback);
		purchasing.Restore(restoreCallback);
	}

	/// <summary>
	/// False when no receipt is saved; otherwise the store's check of the saved receipt.
	/// </summary>
	public bool ValidateSavedReceipt()
	{
		var receipt = LoadReceipt();
		if (receipt == null) {
			return false;
		}
		return Purchasing.ValidateReceipt(receipt);
	}

	static Action<PurchaseFailureReason?, string> SaveAndCall(Action<PurchaseFailureReason?> callback)
	{
		return (reason, receipt) => {
			if (!reason.HasValue) {
				SaveReceipt(receipt);
			}
			if (callback != null) {
				callback(reason);
			}
		};
	}

	/// <summary>
	/// Encrypts the receipt, masks it with the bundle id and writes it to save.json.
	/// </summary>
	public static void SaveReceipt(string json)
	{
		var path = System.IO.Path.Combine (Application.persistentDataPath, "save.json");
		var after = Crypt.Encrypt (json);
		var after2 = Crypt.XORIt (Application.bundleIdentifier, after);
		System.IO.File.WriteAllText (path, after2);
	}

	/// <summary>
	/// The saved receipt, or null when none is saved.
	/// </summary>
	public static string LoadReceipt()
	{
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
