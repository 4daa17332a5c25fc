// Stand-in for Unity's in-app billing: initialisation succeeds with the products added to the
// builder, but nothing can be paid here, so every purchase is declined through the listener's
// OnPurchaseFailed. Only a caller's own call reaches a listener's ProcessPurchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PurchasingUnavailable }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		public void AddProduct(string id, ProductType type) => products.Add(new Product(id, type));
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			storeSpecificId = id;
			this.type = type;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		/// <summary>
		/// Fixed to true here, whereas Unity takes it from the store's product metadata.
		/// </summary>
		public bool availableToPurchase => true;

		public Product(string id, ProductType type)
		{
			definition = new ProductDefinition(id, type);
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> products;

		internal ProductCollection(List<Product> products)
		{
			this.products = products;
		}

		public Product WithID(string id) => products.Find(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new LocalStore(listener, new ProductCollection(builder.products));
			// The listener hears OnInitialized before Initialize returns, whereas Unity completes
			// initialisation asynchronously and calls back later.
			listener.OnInitialized(store, store);
		}

		private class LocalStore : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener listener;

			public ProductCollection products { get; }

			public LocalStore(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(Product product)
			{
				Debug.Log("No billing here: purchase of " + product.definition.id + " declined");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
			}
		}
	}
}
