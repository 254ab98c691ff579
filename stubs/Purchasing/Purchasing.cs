// Stand-in for Unity IAP: a store that initialises with the products it is given (no localized
// prices) and answers every purchase unpaid, unless a test's own call approved that product.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
    public interface IStoreExtension { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
        internal string For(string store, string fallback) => byStore.TryGetValue(store, out var id) ? id : fallback;
        IEnumerator IEnumerable.GetEnumerator() => byStore.GetEnumerator();
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true here; in Unity IAP it depends on what the store reported for the product.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithID(string id) => Array.Find(all, p => p.definition.id == id);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The modules are ignored here; Unity IAP builds its store support from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The product type is dropped and only the GooglePlay id is used, whatever the
            // platform; Unity IAP picks the id of the store it runs on.
            products.Add(new ProductDefinition { id = id, storeSpecificId = storeIDs.For(GooglePlay.Name, id) });
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        private static readonly HashSet<string> approved = new HashSet<string>();

        /// <summary>Lets the next purchase of that product be paid. Only a test calls this.</summary>
        public static void ApprovePurchase(string productId) => approved.Add(productId);

        /// <summary>Answers OnInitialized on the next frame with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;
            public ProductCollection products { get; }

            public Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                products = new ProductCollection { all = definitions.ConvertAll(d => new Product { definition = d }).ToArray() };
            }

            public void InitiatePurchase(Product product)
            {
                Console.WriteLine("[store] purchase requested: " + product.definition.storeSpecificId);
                Engine.Later(() =>
                {
                    if (approved.Remove(product.definition.id))
                        listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            /// <summary>
            /// Reports success without calling ProcessPurchase for anything, while on Apple stores
            /// Unity IAP replays ProcessPurchase for each restored purchase.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => Engine.Later(() => callback(true));
        }
    }
}
