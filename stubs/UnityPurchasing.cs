// Stand-in for Unity IAP, a billing service that is not rebuilt here: a store that knows the products it is
// given and answers every purchase unpaid (OnPurchaseFailed). Only a test's own call sets StoreStandIn.Paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedTitle;
        public string localizedDescription;
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
    }

    public class ProductCollection
    {
        public Product[] all;

        public Product WithID(string id)
        {
            return System.Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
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
        public readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public string publicKey;

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>()
        {
            return (T)(object)this;
        }

        public void SetPublicKey(string key)
        {
            publicKey = key;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreStandIn store = new StoreStandIn(listener, builder.products);
            // OnInitialized runs at once, inside Initialize; Unity IAP calls it later, after the
            // store answers.
            listener.OnInitialized(store, store);
        }
    }

    public class StoreStandIn : IStoreController, IExtensionProvider
    {
        public static bool Paid;
        private readonly IStoreListener listener;

        public ProductCollection products { get; }

        public StoreStandIn(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            // Metadata is made up: the title is the id, the description is type plus id, and the
            // price is a dash.
            products = new ProductCollection
            {
                all = definitions.ConvertAll(d => new Product
                {
                    definition = d,
                    metadata = new ProductMetadata { localizedTitle = d.id, localizedDescription = d.type + " " + d.id, localizedPriceString = "-" }
                }).ToArray()
            };
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            // Only Paid picks the callback. ProcessPurchase's result is ignored, whereas Unity IAP
            // keeps a Pending purchase open.
            if (Paid)
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
