using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The hint store: one consumable product per store pack (pack1, pack2, ...). A completed purchase
/// adds that pack's hints; a failed one changes nothing.
/// </summary>
public class Purchaser : IStoreListener
{
    private GameManager _gameManager;
    private Analytics _analytics;

    // Both stay null until the store answers, and the store is used only once both are set.
    private IStoreController _storeController;
    private IExtensionProvider _storeExtensionProvider;

    public Purchaser(GameManager gameManager, Analytics analytics)
    {
        _gameManager = gameManager;
        _analytics = analytics;
        InitializePurchasing();
    }

    /// <summary>
    /// Asks the store for the products; the answer comes to OnInitialized or OnInitializeFailed.
    /// </summary>
    private void InitializePurchasing()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (string productId in _gameManager.storePacks.Packs.Keys)
        {
            builder.AddProduct(productId, ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return _storeController != null && _storeExtensionProvider != null;
    }

    public void BuyProductID(string productId)
    {
        if (!IsInitialized())
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            return;
        }

        Product product = _storeController.products.WithID(productId);

        if (product != null && product.availableToPurchase)
        {
            Debug.Log("Purchasing product: " + product.definition.id);
            _storeController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Product not found or not available: " + productId);
        }
    }

    /// <summary>
    /// The store's price text followed by its currency code, or an empty text while the store has
    /// not answered or knows no price for the product.
    /// </summary>
    public string GetPriceAndCurrency(string productId)
    {
        if (!IsInitialized())
        {
            return string.Empty;
        }

        Product product = _storeController.products.WithID(productId);

        if (product == null || product.metadata == null || string.IsNullOrEmpty(product.metadata.localizedPriceString))
        {
            return string.Empty;
        }

        return product.metadata.localizedPriceString + " " + product.metadata.isoCurrencyCode;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        _storeController = controller;
        _storeExtensionProvider = extensions;

        // All products share the store's currency, so the first one that knows it is reported.
        foreach (string productId in _gameManager.storePacks.Packs.Keys)
        {
            Product product = _storeController.products.WithID(productId);
            if (product != null && product.metadata != null && !string.IsNullOrEmpty(product.metadata.isoCurrencyCode))
            {
                _analytics.SetCurrencyUserProperty(product.metadata.isoCurrencyCode);
                break;
            }
        }

        _gameManager.UpdateHintText();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Adds the pack's hints, marks the player as a buyer, logs the purchase, shows the hint alert
    /// and saves. An unknown product is logged and otherwise ignored.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string productId = args.purchasedProduct.definition.id;
        Dictionary<string, int> packs = _gameManager.storePacks.Packs;

        if (packs.ContainsKey(productId))
        {
            int hints = packs[productId];
            PlayerData playerData = _gameManager.playerData;

            playerData.Hints += hints;
            playerData.DidBuy = 1;
            _analytics.LogHintPurchase(playerData.CurrentLevel, hints, args.purchasedProduct.metadata.localizedPrice);
            _gameManager.ShowHintMessage(hints);
            _gameManager.UpdateHintText();
            _gameManager.SaveState();
        }
        else
        {
            Debug.Log("ProcessPurchase: FAIL. Unrecognized product: " + productId);
        }

        // Complete tells the store the purchase was handled, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + ", PurchaseFailureReason: " + failureReason);
    }
}
