// Stand-in for Unity IAP 1.x (UnityEngine.Purchasing): no store is reached; initialisation succeeds and
// every purchase is declined unless a test sets PurchasingStandIn.StandInPaid. Callbacks come on the next frame.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule { }

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public static class PurchasingStandIn
	{
		public static bool StandInPaid;
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		/// <summary>
		/// The store is fixed to Google Play here, while Unity's standard module chooses the store
		/// from the platform it runs on.
		/// </summary>
		internal const string StoreName = GooglePlay.Name;
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		StandardPurchasingModule() { }

		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder() { }

		/// <summary>
		/// Both module arguments are ignored here, whereas in Unity IAP they provide the store the
		/// builder is configured for.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			if (products.Exists(p => p.id == id))
			{
				return this;
			}
			string storeId = storeIDs == null ? id : storeIDs.SpecificIDForStore(StandardPurchasingModule.StoreName, id);
			products.Add(new ProductDefinition(id, storeId, type));
			return this;
		}
	}

	public abstract class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = builder.products.ConvertAll(d => new Product(d));
			StandInStoreController controller = new StandInStoreController(listener, products);
			IAPUtil.Post(() =>
			{
				if (products.Count == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				}
				else
				{
					listener.OnInitialized(controller, controller);
				}
			});
		}
	}

	class StandInStoreController : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		internal StandInStoreController(IStoreListener listener, List<Product> products)
		{
			this.listener = listener;
			this.products = new ProductCollection(products);
		}

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (product == null)
			{
				Product unknown = new Product(new ProductDefinition(productId, productId, ProductType.Consumable));
				IAPUtil.Post(() => listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable));
				return;
			}
			if (!PurchasingStandIn.StandInPaid)
			{
				IAPUtil.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
				return;
			}
			string transactionId = Guid.NewGuid().ToString("N");
			string payload = JsonConvert.SerializeObject(new Dictionary<string, object>
			{
				{ "orderId", transactionId },
				{ "productId", product.definition.storeSpecificId },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 }
			});
			product.receipt = JsonConvert.SerializeObject(new Dictionary<string, string>
			{
				{ "Store", StandardPurchasingModule.StoreName },
				{ "TransactionID", transactionId },
				{ "Payload", payload }
			});
			IAPUtil.Post(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
		}
	}

	class IAPUtil : Behaviour
	{
		static IAPUtil instance;
		readonly Queue<Action> pending = new Queue<Action>();

		internal static void Post(Action action)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("IAPUtil");
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<IAPUtil>();
			}
			instance.pending.Enqueue(action);
		}

		protected internal override void EngineUpdate()
		{
			for (int n = pending.Count; n > 0; n--)
			{
				Action action = pending.Dequeue();
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
