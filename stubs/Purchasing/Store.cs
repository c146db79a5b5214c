// Stand-in for UnityEngine.Purchasing (billing): a plain store that answers unpaid unless a test sets UnityPurchasing.pays.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		NonConsumable
	}

	public enum PurchaseFailureReason
	{
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined
	}

	public enum InitializationFailureReason
	{
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public string localizedPriceString { get; private set; }
		public decimal localizedPrice { get; private set; }

		// No price list exists here: the title is the id's last part and the price is 0.
		public ProductMetadata(string id)
		{
			localizedTitle = id.Substring(id.LastIndexOf('.') + 1);
			localizedDescription = id;
			localizedPrice = 0m;
			localizedPriceString = localizedPrice.ToString();
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// This is always true in this stub, while in Unity IAP it reports whether the store
		/// actually offers the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return receipt != null; } }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata(definition.id);
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IStoreConfiguration
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)this;
		}

		// The key stays as given: nothing here decodes or keeps it.
		void IGooglePlayConfiguration.SetPublicKey(string key)
		{
		}
	}

	public static class UnityPurchasing
	{
		// Stand-in only, false by default: when a test sets it, purchases and restores go through.
		public static bool pays;

		static int transactions;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.products.ConvertAll(d => new Product(d)).ToArray());
			// Here initialization succeeds at once and never calls OnInitializeFailed, unlike
			// Unity IAP, which initializes asynchronously and can fail.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;

			public ProductCollection products { get; private set; }

			public Store(IStoreListener listener, Product[] all)
			{
				this.listener = listener;
				products = new ProductCollection(all);
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return (T)(object)this;
			}

			public void InitiatePurchase(Product product)
			{
				if (pays) {
					Pay(product);
				} else {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				if (pays) {
					foreach (var p in products.all) {
						if (p.definition.type == ProductType.NonConsumable) {
							Pay(p);
						}
					}
				}
				callback(pays);
			}

			void Pay(Product product)
			{
				transactions++;
				product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + transactions + "\",\"Payload\":\"" + product.definition.id + "\"}";
				// The returned PurchaseProcessingResult is ignored, and this stub's enum has no
				// Pending, so nothing is held for later confirmation as Unity IAP allows.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}
