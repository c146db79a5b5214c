/*
 * Adapts Unity IAP's listener interface to two callbacks that take a nullable reason, where null
 * means success. Initialize registers the product and the Google Play key and hands this object to
 * UnityPurchasing, which later calls OnInitialized or OnInitializeFailed. The controller and
 * extensions are set only in OnInitialized, so GetAllProduct, Restore and purchases depend on it
 * having run. A purchase ends in ProcessPurchase, which validates the receipt, or in
 * OnPurchaseFailed; both report through purchasingCallback.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public class Purchasing : IStoreListener
    {
        IStoreController controller;
        IExtensionProvider extensions;
        /// <summary>
        /// Public so that callers can swap it per purchase; it receives the failure reason or null,
        /// plus the receipt, which is null on a store failure.
        /// </summary>
        public Action<PurchaseFailureReason?, string> purchasingCallback;
        public Action<InitializationFailureReason?> initializeCallback;

        public Purchasing(Action<InitializationFailureReason?> initializeCallback, Action<PurchaseFailureReason?, string> callback)
        {
            this.initializeCallback = initializeCallback;
            this.purchasingCallback = callback;
        }

        public void Initialize()
        {
            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
            // This is the only product configured, so the product list holds just this one.
            builder.AddProduct ("jp.team.lanbenor.daltavik.no_advertisements", ProductType.NonConsumable);
			// The key given to the Google Play configuration is the tangle bytes encoded as
			// Base64.
			string base64EncodedPublicKey = Convert.ToBase64String (GooglePlayTangle.Data());
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(base64EncodedPublicKey);

            UnityPurchasing.Initialize(this, builder);
        }
        
        public void InitialPurchase(Product product){
            // Before OnInitialized the controller is null and the request is ignored without any
            // callback.
            if (controller != null) {
                controller.InitiatePurchase(product);
            }
        }

        public Product[] GetAllProduct(){
            // Reads the controller set in OnInitialized, so it must not run before initialization
            // succeeds.
            return controller.products.all;
        }

        public void Restore(Action<bool> restoreCallback){
            // Uses the Apple extension obtained in OnInitialized; restoreCallback receives the
            // bool result of the restore.
            var extensions = this.extensions.GetExtension<IAppleExtensions>();
            extensions.RestoreTransactions(restoreCallback);
        }

        public static bool ValidateReceipt(string receipt){
            var validator = new CrossPlatformValidator (GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
            // Validation runs only on Android, iPhone and macOS players; on any other platform the
            // receipt is reported valid without checking.
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXPlayer) {
                // Validate throws IAPSecurityException on a bad receipt, which maps to false; the
                // loop only logs the parsed fields.
                try {
                    var result = validator.Validate (receipt);
                    Debug.Log ("Receipt is valid. Contents:");
                    foreach (IPurchaseReceipt productReceipt in result) {
                        Debug.Log (productReceipt.productID);
                        Debug.Log (productReceipt.purchaseDate);
                        Debug.Log (productReceipt.transactionID);

                        GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                        if (null != google) {
                            Debug.Log (google.purchaseState);
                            Debug.Log (google.purchaseToken);
                        }

                        AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                        if (null != apple) {
                            Debug.Log (apple.originalTransactionIdentifier);
                            Debug.Log (apple.subscriptionExpirationDate);
                            Debug.Log (apple.cancellationDate);
                            Debug.Log (apple.quantity);
                        }
                    }
                    return true;
                } catch (IAPSecurityException) {
                    Debug.Log ("Invalid receipt, not unlocking content");
                    return false;
                }
            }
            return true;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log ("Failed:" + error.ToString());
            if (initializeCallback != null) {
                initializeCallback (error);
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            
            if (e.purchasedProduct.hasReceipt) {
                Debug.Log (e.purchasedProduct.receipt);
            }

            // Both outcomes call purchasingCallback, with null or SignatureInvalid as the reason
            // and the receipt either way.
            if (Purchasing.ValidateReceipt (e.purchasedProduct.receipt)) {
                if (purchasingCallback != null) {
                    purchasingCallback (null, e.purchasedProduct.receipt);
                }
            } else {
                if (purchasingCallback != null) {
                    purchasingCallback (PurchaseFailureReason.SignatureInvalid, e.purchasedProduct.receipt);
                }
            }
           
            // Returned for both outcomes, telling the store the transaction is finished rather
            // than pending.
            return PurchaseProcessingResult.Complete;
        }
        
        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            if (purchasingCallback != null) {
                purchasingCallback (p, null);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;

            // Logs each purchasable product's title, description, price string and price joined by
            // commas.
            foreach (var i in controller.products.all) {
                if (i.availableToPurchase) {
                    var msg = String.Join (",", new []{ i.metadata.localizedTitle, i.metadata.localizedDescription, i.metadata.localizedPriceString, i.metadata.localizedPrice.ToString () });
                    Debug.Log (msg);
                }
            }

            if (initializeCallback != null) {
                initializeCallback (null);
            }
        }
    }
}
