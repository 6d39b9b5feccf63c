// Stands in for Unity IAP (UnityEngine.Purchasing). No store here: UnityPurchasing.Initialize
// initializes on a later frame (as the real store answers later) with the products asked for
// (placeholder price "$0.99"); every purchase is answered unpaid one frame later (OnPurchaseFailed,
// PaymentDeclined).
// Test hook: UnityPurchasing.payNextPurchase — only tests set it; when set, the next purchase is
// paid (ProcessPurchase) and the flag drops back. Nothing in src/ or example/ sets it.
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IPurchasingModule { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString = "$0.99";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class UnityPurchasing
    {
        /// Test hook (see the top of this file): makes the next purchase pay.
        public static bool payNextPurchase;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (ProductDefinition d in builder.products)
                store.products.list.Add(new Product { definition = d, metadata = new ProductMetadata() });
            // not in the frame it was asked in: a list row that asks in its list's Start still
            // starts (and listens) before the store answers
            int asked = Time.frameCount;
            Action ready = null;
            ready = () => { if (Time.frameCount > asked) listener.OnInitialized(store, store); else NextFrame(ready); };
            NextFrame(ready);
        }

        /// Queues the action as a zero-length tween: it runs at the frame loop's next tween step, so
        /// later in the same frame when called from Start, Update, a coroutine, an Invoke or LateUpdate,
        /// and in the next frame only when called after that step (or between frames).
        internal static void NextFrame(Action a)
        {
            DOTween.Add(new Tweener(() => 0, v => { }, 0, 0)).OnComplete(() => a());
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public Store(IStoreListener listener) { this.listener = listener; }

            public void InitiatePurchase(Product product)
            {
                bool pay = payNextPurchase;
                payNextPurchase = false;
                if (pay)
                    NextFrame(() => listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }));
                else
                    NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }
        }
    }
}
