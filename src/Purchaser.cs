using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's store: initializes the billing with every product of ItemConfProxy.allProducts and
/// reports each purchase. A paid purchase is granted through HandlePurchaseSuccessCommand.
/// </summary>
public class Purchaser : IStoreListener
{
    private static Purchaser _instance;
    public static Purchaser instance { get { return _instance ?? (_instance = new Purchaser()); } }

    public Action onInitHandler;
    public Action<string> onBuySucessHandler;
    public Action<string> onBuyFailHandler;

    private IStoreController _controller;

    private Purchaser()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        ItemConfProxy.instance.allProducts.ForEach(p => builder.AddProduct(p, ProductType.Consumable));
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return _controller != null;
    }

    /// <summary>
    /// Null until the store is ready or for a product it does not know.
    /// </summary>
    private Product product(string id)
    {
        return IsInitialized() ? _controller.products.WithID(id) : null;
    }

    /// <summary>
    /// Empty until the store is ready or for a product it does not know.
    /// </summary>
    public string getLocalPrice(string productID)
    {
        Product p = product(productID);
        return p == null ? string.Empty : p.metadata.localizedPriceString;
    }

    public void BuyProductID(string productID)
    {
        Product p = product(productID);
        if (p != null && p.availableToPurchase)
        {
            _controller.InitiatePurchase(p);
        }
        else
        {
            Debug.Log("Purchaser: cannot buy " + productID);
            if (onBuyFailHandler != null) onBuyFailHandler(productID);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
        if (onInitHandler != null) onInitHandler();
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;
        new HandlePurchaseSuccessCommand().excute(id);
        if (onBuySucessHandler != null) onBuySucessHandler(id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchaser: " + product.definition.id + " failed " + reason);
        if (onBuyFailHandler != null) onBuyFailHandler(product.definition.id);
    }
}
