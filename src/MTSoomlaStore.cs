/*
 * Connects the game's purchases to the Soomla store. The constructor attaches the StoreEvents
 * handlers. Start loads the language and store configs before initializing Soomla with this object
 * as IStoreAssets, which offers only currency packs built from StoreConfig items. BuyStoreItem
 * holds one pending purchase at a time: listener, item and pay source. The cancel and purchase
 * events report to that listener and free the slot, and a purchase is also sent to Tracker with
 * its price.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

public class MTSoomlaStore : MonoBehaviour, IStoreAssets
{
    StoreConfig _storeConfig;
    LangConfig _langConfig;

	/* Private */
	MTSoomlaStoreIAPListener _currIAPListener;
	PaySourceVia _currPaySourceVia;
    StoreItem _currItem;

	public MTSoomlaStore()
	{
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
	}

	// implement IStoreAssets
	int IStoreAssets.GetVersion()
	{
		// Reads _storeConfig, which Start loads before calling Initialize.
		return _storeConfig.version;
	}
    
	VirtualCurrency[] IStoreAssets.GetCurrencies()
	{
        return new VirtualCurrency[0];
	}
    
	VirtualGood[] IStoreAssets.GetGoods()
	{
        return new VirtualGood[0];
	}
    
	VirtualCurrencyPack[] IStoreAssets.GetCurrencyPacks()
	{
        // Each store item becomes a pack named by the language keys "iap.name." and "iap.des."
        // plus its id, for example "iap.name.2". Its product id is iapKey, with amount 0 and an
        // empty currency id, and it is bought through the market under the same key.
        var packPacks = new VirtualCurrencyPack[_storeConfig.storeItems.Count];
        for (var i = 0; i < _storeConfig.storeItems.Count; ++i)
        {
            var info = _storeConfig.storeItems[i];
            packPacks[i] = new VirtualCurrencyPack(
				_langConfig.Get("iap.name." + info.id), 
			    _langConfig.Get("iap.des." + info.id), 
				info.iapKey, 
                0, 
                string.Empty,
                new PurchaseWithMarket(info.iapKey, 1));
        }

        return packPacks;
	}
   
	VirtualCategory[] IStoreAssets.GetCategories()
	{
		return new VirtualCategory[] {};
	}

	public void BuyStoreItem(
		StoreItem item, 
		MTSoomlaStoreIAPListener listener, 
		PaySourceVia via
	)
	{
        Debug.Log("MTSoomlaStore\tBuyStoreItem: item=" + item);

		// A null item, or any call while a purchase is pending, is ignored; the slot clears only
		// on a cancel or purchase event.
		if (item != null && _currIAPListener == null)
		{
			_currIAPListener = listener;
            _currItem = item;
			_currPaySourceVia = via;
			StoreInventory.BuyItem(_currItem.iapKey);
		}
    } // public void BuyStoreItem

    public string PriceOfStoreItem(StoreItem item)
    {
        Debug.Log("MTSoomlaStore\tBuyStoreItem: item=" + item);

        if (item != null)
        {
            var puchaseItem = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(item.iapKey);
            if (puchaseItem != null)
            {
                // Returns the market's formatted price and currency, or an empty string when the
                // item or product is not found.
                return ((PurchaseWithMarket)puchaseItem.PurchaseType).MarketItem.MarketPriceAndCurrency;
            }
        }

        Debug.Log("MTSoomlaStore\tBuyStoreItem: defalut");
        
        return string.Empty;
    }

    public bool PriceOfStoreItem(StoreItem item, out int cents, out string currency)
    {
        if (item != null)
        {
            var purchaseItem = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(item.iapKey);
            if (purchaseItem != null)
            {
                var marketItem = ((PurchaseWithMarket)purchaseItem.PurchaseType).MarketItem;

                // Micros divided by 10000 give cents: 1990000 micros gives 199. When not found,
                // the result is 0 cents in "USD" and false.
                cents = (int)(marketItem.MarketPriceMicros / 10000);
                currency = marketItem.MarketCurrencyCode;
                return true;
            }
        }

        cents = 0;
        currency = "USD";

        return false;
    }

    public double PriceValueOfStoreItem(StoreItem item)
    {
        Debug.Log("MTSoomlaStore\tBuyStoreItem: item=" + item);

        if (item != null)
        {
            var puchaseItem = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(item.iapKey);
            if (puchaseItem != null)
            {
                return ((PurchaseWithMarket)puchaseItem.PurchaseType).MarketItem.Price;
            }
        }

        Debug.Log("MTSoomlaStore\tBuyStoreItem: defalut");
        
        // Falls back to 1 when the item or product is not found.
        return 1;
    }
    
    void Start()
    {
        _langConfig = Config.Get<LangConfig>();
        _storeConfig = Config.Get<StoreConfig>();

        // Configs must be loaded first, because Initialize reads them through the IStoreAssets
        // methods.
        Soomla.Store.SoomlaStore.Initialize(this);
    }

    /* Receivers */
    public void onUnexpectedStoreError(int errorCode)
	{
        Debug.Log("MTSoomlaStore\terror with code: " + errorCode);
	}

	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
	{
		Debug.Log("MTSoomlaStore\tonMarketPurchaseStarted: pvi=" + pvi.ToString());
	}

	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
	{
		Debug.Log("MTSoomlaStore\tonMarketPurchaseCancelled: pvi=" + pvi.ToString());

		if (_currIAPListener != null)
		{
			// Reports failure and frees the slot so BuyStoreItem accepts a new purchase.
			_currIAPListener.OnMarketPurchaseFinished(false);
			_currIAPListener = null;
		}
	}

	public void onMarketPurchase(
		PurchasableVirtualItem pvi, 
		string payload,
		Dictionary<string, string> extra
	)
	{
		Debug.Log("MTSoomlaStore\tonMarketPurchase: pvi=" 
			+ pvi.ToString() + ",payload=" + payload);

		if (_currIAPListener != null)
		{
			_currIAPListener.OnMarketPurchaseFinished(true);
            int cents;
            string currency;
            // The return value is ignored; if the lookup fails, 0 cents and "USD" are passed on.
            // The tracker also receives the user's current Diamond count.
            PriceOfStoreItem(_currItem, out cents, out currency);
            Tracker.Instance.TrackPay(_currItem.iapKey, User.Instance.Diamond, cents, currency, _currPaySourceVia);
			_currIAPListener = null;
		}
	}

	public void onMarketRefund(PurchasableVirtualItem pvi)
	{
		Debug.Log("MTSoomlaStore\tonMarketRefund: pvi=" + pvi.ToString());
	}
	
	public void onRestoreTransactionsStarted()
	{
		Debug.Log("MTSoomlaStore\tonRestoreTransactionsStarted");
	}
    
	public void onRestoreTransactionsFinished(bool success)
	{
		Debug.Log("MTSoomlaStore\tonRestoreTransactionsFinished success=" + success);
	}
	
	public void onSoomlaStoreInitialized()
	{
		Debug.Log("MTSoomlaStore\tonSoomlaStoreInitialized");
	}
	
	public void OnMarketItemsRefreshFinished(List<MarketItem> items)
	{
		Debug.Log("MTSoomlaStore\tOnMarketItemsRefreshFinished");
	}
	
	public void onIabServiceStarted()
	{
		Debug.Log("MTSoomlaStore\tonIabServiceStarted");
    }
    
	public void onIabServiceStopped()
	{
		Debug.Log("MTSoomlaStore\tonIabServiceStopped");
    }
}
