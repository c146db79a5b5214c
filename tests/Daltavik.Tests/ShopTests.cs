/*
 * Tests the shop page and its purchase flow through UnityPurchasing: the buy button, a declined
 * payment, a paid purchase whose receipt is refused, the restore button that exists only on
 * IPhonePlayer, and the no-network dialog. It also checks how a receipt is saved to save.json and
 * read back. Every failure path checks that AdvertisementsSettings.noAdvertisements stays false.
 * The static switches UnityPurchasing.pays and DALTAVIK_PLATFORM are reset in finally blocks so
 * later tests start from the defaults.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Daltavik.Tests
{
	public class ShopTests
	{
		/// <summary>
		/// Path of the product's buy button, used both for reading its label and for tapping it.
		/// </summary>
		const string Buy = "Canvas/Pages/Shop/Product/Buy";

		[Fact]
		public void TheShopShowsTheProductBuyableAndAPurchaseEndsInTheErrorDialog()
		{
			Play.Start();
			Play.Do("tap Canvas/Pages/Title/Shop");

			Assert.Equal("購入する", Play.Text(Buy + "/Text"));
			Assert.True(Play.Find(Buy).GetComponent<UnityEngine.UI.Button>().interactable);
			// The restore button is for an iPhone only.
			Assert.Null(GameObject.Find("Canvas/Pages/Shop/Restore"));

			// With pays left false, this purchase ends in a declined payment.
			Play.Do("tap " + Buy, "wait 1");
			Assert.Equal("Error: PaymentDeclined\nエラーが発生しました.", Play.Text("Canvas/Overlays/Dialog/Text"));
			Assert.False(AdvertisementsSettings.noAdvertisements);

			// A payment that goes through still brings a receipt that is refused: nothing is saved.
			UnityPurchasing.pays = true;
			try
			{
				// OK closes the first error dialog before the second purchase is tried.
				Play.Do("tap Canvas/Overlays/Dialog/OK", "wait 1", "tap " + Buy, "wait 1");
			}
			finally
			{
				// Resetting here keeps later tests on the declining default even if the taps
				// throw.
				UnityPurchasing.pays = false;
			}
			Assert.Equal("Error: SignatureInvalid\nエラーが発生しました.", Play.Text("Canvas/Overlays/Dialog/Text"));
			Assert.False(AdvertisementsSettings.noAdvertisements);
			// No save.json means the refused receipt was never written.
			Assert.False(File.Exists(Path.Combine(Play.data, "save.json")));
		}

		[Fact]
		public void ARestoreOnAnIPhoneFails()
		{
			// Must be set before Play.Start so the scene starts as IPhonePlayer and builds the
			// Restore button.
			Environment.SetEnvironmentVariable("DALTAVIK_PLATFORM", "IPhonePlayer");
			try
			{
				Play.Start();
				Play.Do("tap Canvas/Pages/Title/Shop", "tap Canvas/Pages/Shop/Restore", "wait 1");
			}
			finally
			{
				Environment.SetEnvironmentVariable("DALTAVIK_PLATFORM", null);
			}
			Assert.Equal("リストアに失敗しました。", Play.Text("Canvas/Overlays/Dialog/Text"));
			Assert.False(AdvertisementsSettings.noAdvertisements);
			// The buy label is unchanged after the failed restore.
			Assert.Equal("購入する", Play.Text(Buy + "/Text"));
		}

		[Fact]
		public void WithNoNetworkTheMessageShows()
		{
			Play.Start();
			// The network is cut before the shop is tapped, so the check happens on opening.
			Play.Do("network off", "tap Canvas/Pages/Title/Shop");

			Assert.Equal("ネットワークにつながっておりません。", Play.Text("Canvas/Overlays/Dialog/Text"));
			// The shop page never opens, only the dialog.
			Assert.Null(GameObject.Find("Canvas/Pages/Shop"));
			Assert.False(Play.Find("Canvas").transform.Find("Loading").gameObject.activeSelf);
		}

		[Fact]
		public void ASavedReceiptThatWasNotBoughtIsRefusedAtStart()
		{
			// Seeds a saved receipt and turns the flag on; the asserts below show start-up checked
			// the receipt and turned the flag back off.
			Play.Start(data =>
			{
				PurchasingManager.SaveReceipt("{\"Store\":\"GooglePlay\",\"TransactionID\":\"1\",\"Payload\":\"x\"}");
				AdvertisementsSettings.noAdvertisements = true;
			});

			Assert.False(AdvertisementsSettings.noAdvertisements);
			Assert.True(Play.Printed("[log] Invalid receipt, not unlocking content"));
		}

		[Fact]
		public void TheReceiptFileRoundTripsThroughCrypt()
		{
			Play.Start();
			var receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"7\",\"Payload\":\"購入\"}";
			PurchasingManager.SaveReceipt(receipt);

			// The file on disk must not hold the receipt's plain field names.
			var saved = File.ReadAllText(Path.Combine(Play.data, "save.json"));
			Assert.DoesNotContain("TransactionID", saved);
			// Undoing the storage means running XORIt with the bundle identifier and then Decrypt;
			// the result must equal the receipt exactly, including its non-ASCII payload.
			Assert.Equal(receipt, Crypt.Decrypt(Crypt.XORIt(Application.bundleIdentifier, saved)));
			// LoadReceipt must undo the same steps.
			Assert.Equal(receipt, PurchasingManager.LoadReceipt());
		}
	}
}
