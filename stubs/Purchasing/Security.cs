// Stand-in for UnityEngine.Purchasing.Security (receipt checks): decodes no key and refuses every receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	public static class Obfuscator
	{
		// Hands the bytes back as they are: the key files stay encoded.
		public static byte[] DeObfuscate(byte[] data, int[] order, int key)
		{
			return data;
		}
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public string transactionID { get; private set; }
		public int purchaseState { get; private set; }
		public string purchaseToken { get; private set; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public string transactionID { get; private set; }
		public string originalTransactionIdentifier { get; private set; }
		public DateTime subscriptionExpirationDate { get; private set; }
		public DateTime cancellationDate { get; private set; }
		public int quantity { get; private set; }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
		}

		// With no decoded key nothing can be checked, so every receipt is refused.
		public IPurchaseReceipt[] Validate(string receipt)
		{
			throw new IAPSecurityException("receipt not valid");
		}
	}
}
