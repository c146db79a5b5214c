/*
 * Drives the shop page: shows the first product, starts a purchase as a coroutine and offers
 * restore on iPhone. Successful purchases and restores set AdvertisementsSettings.noAdvertisements
 * and redraw the view as bought.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public class ShopPageController : MonoBehaviour, IUIPageController {

	public Button restoreButton;
	public ProductView view;

	public void OnClickBack(){
		SoundManager.instance.PlaySE(SoundManager.SEData.Cancel, 0);
		UIManager.instance.Back ();
	}

	public void OnClickRestore(){
		SoundManager.instance.PlaySE(SoundManager.SEData.Decide, 0);

		// Restore is not attempted offline; a dialog is shown instead.
		if (!NetworkConnection.instance.IsConnected ()) {
			UIManager.instance.ShowDialog ("ネットワークにつながっておりません。");
			return;
		}

		PurchasingManager.CreateInstance ().Restore (res => {
			var msg = res ? "成功しました。" : "失敗しました。";
			if(res){
				AdvertisementsSettings.noAdvertisements = true;
			}
			UIManager.instance.ShowDialog ("リストアに" + msg);
			// Redraws the row, using the saved-receipt check as the bought flag.
			Show(PurchasingManager.CreateInstance().ValidateSavedReceipt());
		},r=>{
			// The second callback also turns ads off when it receives no failure reason.
			if(!r.HasValue){
				AdvertisementsSettings.noAdvertisements = true;
			}
		});
	}

	/// <summary>
	/// data is unboxed to bool as the bought flag, so anything else passed in throws. With no
	/// products the page is left unchanged.
	/// </summary>
	public void Show(object data){
		restoreButton.gameObject.SetActive (Application.platform == RuntimePlatform.IPhonePlayer);
		var purchasingManager = PurchasingManager.CreateInstance ();
		var products = purchasingManager.GetAllProduct ();
		if (products.Length == 0) {
			return;
		}

		view.UpdateView (products[0], (bool)data, () => {
			SoundManager.instance.PlaySE(SoundManager.SEData.Decide, 0);
			StartCoroutine(StartPurchase(products[0]));
		});
	}

	/// <summary>
	/// The purchase callback only sets flags, and WaitUntil polls them each frame. A null reason
	/// means success. A user cancel ends silently, and any other reason is shown as an error.
	/// </summary>
	IEnumerator StartPurchase(Product p){
		UIManager.instance.ShowLoading ();
		var isFinish = false;
		PurchaseFailureReason? r = null;
		PurchasingManager.CreateInstance().InitialPurchase(p, res=>{
			r = res;
			isFinish = true;
		});
		yield return new WaitUntil (() => isFinish);

		UIManager.instance.HideLoading ();

		// Waits one frame after the loading overlay is hidden, before any dialog opens.
		yield return null;

		if (r.HasValue) {

			if(r == PurchaseFailureReason.UserCancelled && r.HasValue){
				yield break;
			}

			UIManager.instance.ShowDialog(string.Format ("Error: {0}\nエラーが発生しました.",r.ToString()));
			yield break;
		}else{
			UIManager.instance.ShowDialog("購入ありがとうございます。\n購入処理が完了しました。");
			AdvertisementsSettings.noAdvertisements = true;
			// Redraws the row as bought, which disables its button.
			Show(true);
		}

	}

	#region IUIPageController implementation

	public void Hide ()
	{
	}

	#endregion

	#region IUIPageExitCancelable implementation

	public void OnBack ()
	{
	}

	#endregion
}
