/*
 * Sells in-app products through Unity IAP. On Start it fills ProductIds from the shop data assets,
 * registers every id as a consumable and starts store initialization. The store reports back
 * through the IStoreListener callbacks; OnInitialized stores the controller, and only after that
 * can Buy, GetLocalPrice and RestorePurchases use the store. Only one purchase can be in flight at
 * a time. Buy stores its id and callbacks, and ProcessPurchase or OnPurchaseFailed clears them and
 * then runs the matching callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through the store. A purchase's onCompleted runs only when the store says it
/// was paid (ProcessPurchase); a declined or failed one runs onFailed and grants nothing.
/// </summary>
public class UnityIap : MonoService<UnityIap>, IStoreListener
{
    /// <summary>
    /// Price details returned for display: either the store's localized values or a fallback built
    /// from the caller's default.
    /// </summary>
    public class LocalPrice
    {
        public string localizedPriceString;
        public string symbol;
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    /// <summary>
    /// The store's catalogue, given to it on Start.
    /// </summary>
    public List<string> ProductIds = new List<string>();

    /// <summary>
    /// Set only in OnInitialized. While it is null, IsInitialized is false, Buy fails at once,
    /// GetLocalPrice uses the default price and RestorePurchases does nothing.
    /// </summary>
    private IStoreController _controller;
    private IExtensionProvider _extensions;
    /// <summary>
    /// Non-null while a purchase waits for the store's answer. Buy refuses a second purchase until
    /// Clear resets it.
    /// </summary>
    private string _buyingId;
    private Action _onCompleted;
    private Action _onFailed;

    public bool IsInitialized
    {
        get { return _controller != null; }
    }

    private void Start()
    {
        // With purchases turned off, the store is never initialized, so every later Buy calls
        // onFailed at once.
        if (!Build.IsIapEnable)
        {
            return;
        }
        // The catalogue must be complete before the builder reads it, because products cannot be
        // added once Initialize is called.
        AddShopProducts();
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < ProductIds.Count; i++)
        {
            builder.AddProduct(ProductIds[i], ProductType.Consumable);
        }
        // Initialization finishes asynchronously, in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// The products that the shop's data files sell join the catalogue: the coin shop, the sale
    /// packs (with their sale ids), the special, loyalty and regional packages and the item packs;
    /// and remove ads.
    /// </summary>
    private void AddShopProducts()
    {
        // Each data asset is optional. A missing one adds nothing and, unlike ResourceLogger, logs
        // nothing.
        var coins = Resources.Load<ShopCoinData>("Datas/ShopCoinData");
        if (coins != null)
        {
            AddProducts(coins.Coins);
            AddProducts(coins.Gems);
            AddProducts(coins.Fuels);
        }
        var packs = Resources.Load<PackData>("Datas/PackData");
        if (packs != null)
        {
            AddProduct(packs.DarkPack.PackIAP);
            AddProduct(packs.JusticePack.PackIAP);
            AddProduct(packs.VipPack.Key);
            for (int i = 0; i < packs.ShipSalePacks.Count; i++)
            {
                AddProduct(packs.ShipSalePacks[i].IAP);
                // Each ship sale pack registers three ids: its own and two more made by appending
                // the RemoteConfigExtra sale suffixes to it.
                AddProduct(packs.ShipSalePacks[i].IAP + RemoteConfigExtra.SaleChampionRunner);
                AddProduct(packs.ShipSalePacks[i].IAP + RemoteConfigExtra.SaleDarkJustice);
            }
            for (int i = 0; i < packs.PackInfor.Count; i++)
            {
                AddProduct(packs.PackInfor[i].Key);
                // If SafeOff is empty the combined id equals the key, and AddProduct drops it as a
                // duplicate.
                AddProduct(packs.PackInfor[i].Key + packs.PackInfor[i].SafeOff);
            }
        }
        var specials = Resources.Load<SpecialData>("Datas/SpecialData");
        if (specials != null)
        {
            specials.SpecialPackages.ForEach(item => AddProduct(item.Iap));
            specials.LoyaltyPoints.ForEach(item => AddProduct(item.Iap));
            specials.SpeciallUSA.ForEach(item => AddProduct(item.Iap));
        }
        var itemPacks = Resources.Load<PacksItemData>("Datas/PacksItemData");
        if (itemPacks != null)
        {
            itemPacks.Packs.ForEach(item => AddProduct(item.Iap));
        }
        AddProduct(SettingPopup.RemoveAdsIap);
    }

    private void AddProducts(List<ShopCoinInfor> items)
    {
        if (items == null) return;
        for (int i = 0; i < items.Count; i++)
        {
            // Only entries sold for real money become store products; entries with any other buy
            // type are skipped.
            if (items[i].BuyType == ShopCoinBuyType.Iap) AddProduct(items[i].IapKey);
        }
    }

    private void AddProduct(string productId)
    {
        // Skips null or empty ids and ids already present, including ones set in the inspector, so
        // each product is registered once.
        if (!string.IsNullOrEmpty(productId) && !ProductIds.Contains(productId)) ProductIds.Add(productId);
    }

    public void Buy(string productId, Action onCompleted, Action onFailed = null)
    {
        // A refused call runs only its own onFailed and leaves the callbacks of the purchase
        // already in flight untouched.
        if (!IsInitialized || _buyingId != null)
        {
            Debug.Log("UnityIap: cannot buy " + productId + " now");
            if (onFailed != null) onFailed();
            return;
        }
        _buyingId = productId;
        _onCompleted = onCompleted;
        _onFailed = onFailed;
        // The answer arrives later, in ProcessPurchase or OnPurchaseFailed.
        _controller.InitiatePurchase(productId);
    }

    /// <summary>
    /// The store's price of the product, or else the default price with the given symbol.
    /// </summary>
    public LocalPrice GetLocalPrice(string productId, decimal defaultPrice, string symbol, string isoCurrencyCode = "USD")
    {
        // WithID gives null for an id the store does not know, and that case also falls through to
        // the default price.
        Product product = IsInitialized ? _controller.products.WithID(productId) : null;
        if (product != null && !string.IsNullOrEmpty(product.metadata.localizedPriceString))
        {
            return new LocalPrice
            {
                localizedPriceString = product.metadata.localizedPriceString,
                symbol = product.metadata.localizedPriceString.Replace(product.metadata.localizedPrice.ToString(CultureInfo.InvariantCulture), "").Trim(),
                localizedPrice = product.metadata.localizedPrice,
                isoCurrencyCode = product.metadata.isoCurrencyCode
            };
        }
        return new LocalPrice
        {
            localizedPriceString = symbol + defaultPrice.ToString(CultureInfo.InvariantCulture),
            symbol = symbol,
            localizedPrice = defaultPrice,
            isoCurrencyCode = isoCurrencyCode
        };
    }

    public void RestorePurchases()
    {
        if (!IsInitialized)
        {
            return;
        }
        // Only the outcome is logged; no callback of this class reports the restore to the caller.
        _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            Debug.Log("UnityIap: restore purchases " + (result ? "done" : "failed"));
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
        _extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("UnityIap: store not available, " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // A purchase the store delivers without a matching Buy, such as one left unfinished
        // earlier, runs no callback but is still logged, tracked and completed.
        string id = e.purchasedProduct.definition.id;
        Debug.Log("UnityIap: paid " + id);
        Analytic.Tracking.LogIAP(id);
        Action onCompleted = id == _buyingId ? _onCompleted : null;
        // State is cleared before the callback runs, so the callback can start another Buy without
        // being refused.
        Clear();
        if (onCompleted != null) onCompleted();
        // Complete tells the store the purchase is finished, so it is not delivered again on a
        // later start.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("UnityIap: purchase of " + product.definition.id + " failed, " + reason);
        // The pending onFailed runs whatever product failed; its id is not compared with
        // _buyingId.
        Action onFailed = _onFailed;
        Clear();
        if (onFailed != null) onFailed();
    }

    private void Clear()
    {
        _buyingId = null;
        _onCompleted = null;
        _onFailed = null;
    }
}
