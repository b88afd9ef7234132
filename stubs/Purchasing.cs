// Stand-in for Unity IAP (UnityEngine.Purchasing) and the store names of namespace Stores: no
// store exists here. Initialize hands the listener a controller holding the products the builder
// added; a purchase always answers unpaid (OnPurchaseFailed with PaymentDeclined) unless a test
// has called UnityPurchasing.ApproveNextPurchase, in which case ProcessPurchase runs once.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Stores
{
    public static class StoreName
    {
        public const string AppleAppStore = "AppleAppStore";
        public const string GooglePlay = "GooglePlay";
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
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

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class AppleAppStore
    {
        public const string Name = Stores.StoreName.AppleAppStore;
    }

    public static class GooglePlay
    {
        public const string Name = Stores.StoreName.GooglePlay;
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                storeIds[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return storeIds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        public readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        public readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            // The module argument is ignored here; each call just gives a fresh, empty builder,
            // while Unity IAP uses the module to choose the store.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the Google Play ID is kept, falling back to the product's own id, whatever
            // store is running, where Unity IAP picks the ID of the current store.
            string storeId = id;
            foreach (KeyValuePair<string, string> pair in storeIDs)
            {
                if (pair.Key == GooglePlay.Name)
                {
                    storeId = pair.Value;
                }
            }
            products.Add(new ProductDefinition(id, storeId));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static bool approveNext;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener);
            foreach (ProductDefinition definition in builder.products)
            {
                controller.products.all.Add(new Product(definition));
            }
            // The listener hears OnInitialized at once, inside this call, while Unity IAP answers
            // later once the store replies; the controller also serves as the extension provider.
            listener.OnInitialized(controller, controller);
        }

        // Called by a test only: the next purchase is paid, once.
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        private class StoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; } = new ProductCollection();

            public StoreController(IStoreListener listener)
            {
                this.listener = listener;
            }

            public void InitiatePurchase(Product product)
            {
                if (approveNext)
                {
                    approveNext = false;
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                // Every extension, IAppleExtensions included, comes back null here, where Unity
                // IAP returns an object, so calling RestoreTransactions on the result throws a
                // NullReferenceException.
                return default(T);
            }
        }
    }
}
