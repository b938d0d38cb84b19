// Stand-in for Soomla's Unity store (Soomla.Store): SoomlaStore, StoreEvents, StoreInfo and
// StoreInventory. There is no billing service here, so every market purchase goes unpaid: it
// starts (OnMarketPurchaseStarted) and, on the next frame, the buyer backs out of the billing
// dialog (OnMarketPurchaseCancelled). Only a test may pay a pending purchase instead, by calling
// StoreInventory.TestPayPendingPurchase() before that frame runs; nothing in the game calls it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	public static class StoreEvents {
		public static Action OnSoomlaStoreInitialized;
		public static Action<int> OnUnexpectedStoreError;
		public static Action OnIabServiceStarted;
		public static Action OnIabServiceStopped;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketRefund;
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;
		public static Action OnRestoreTransactionsStarted;
		public static Action<bool> OnRestoreTransactionsFinished;
	}

	public static class SoomlaStore {
		/// <summary>Takes the items of the assets into StoreInfo, then reports the store initialized.</summary>
		public static void Initialize (IStoreAssets storeAssets) {
			StoreInventory.DropPending();
			StoreInfo.SetStoreAssets(storeAssets);
			Debug.Log("SoomlaStore\tinitialized: version " + storeAssets.GetVersion() + ", " + StoreInfo.Items.Count + " items");
			if (StoreEvents.OnSoomlaStoreInitialized != null) StoreEvents.OnSoomlaStoreInitialized();
		}
	}

	public static class StoreInfo {
		internal static readonly List<VirtualItem> Items = new List<VirtualItem>();

		public static void SetStoreAssets (IStoreAssets storeAssets) {
			Items.Clear();
			Items.AddRange(storeAssets.GetCurrencies());
			Items.AddRange(storeAssets.GetGoods());
			Items.AddRange(storeAssets.GetCurrencyPacks());
		}

		public static VirtualItem GetItemByItemId (string itemId) {
			return Items.Find(i => i.ItemId == itemId);
		}

		/// <summary>The item bought through the market product productId, or null.</summary>
		public static PurchasableVirtualItem GetPurchasableItemWithProductId (string productId) {
			foreach (VirtualItem item in Items) {
				var pvi = item as PurchasableVirtualItem;
				var market = pvi == null ? null : pvi.PurchaseType as PurchaseWithMarket;
				if (market != null && market.MarketItem.ProductId == productId) return pvi;
			}
			return null;
		}
	}

	public static class StoreInventory {
		static PurchasableVirtualItem _pending;
		static int _pendingFrame;
		static string _pendingPayload;

		/// <summary>Starts buying the item with market money: the billing dialog opens and, unpaid, is cancelled on the next frame.</summary>
		public static void BuyItem (string itemId, string payload = "") {
			var item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (item == null || !(item.PurchaseType is PurchaseWithMarket)) {
				Debug.LogError("SoomlaStore\tBuyItem: no market item with id " + itemId);
				if (StoreEvents.OnUnexpectedStoreError != null) StoreEvents.OnUnexpectedStoreError(0);
				return;
			}
			if (_pending != null) {
				Debug.Log("SoomlaStore\tBuyItem: " + itemId + " refused, a purchase is already in progress");
				if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			_pending = item;
			_pendingPayload = payload;
			_pendingFrame = Time.frameCount;
			Debug.Log("SoomlaStore\tmarket purchase started: " + itemId);
			if (StoreEvents.OnMarketPurchaseStarted != null) StoreEvents.OnMarketPurchaseStarted(item);
			if (BillingDialog.current == null) {
				var go = new GameObject("SoomlaBillingDialog");
				BillingDialog.current = go.AddComponent<BillingDialog>();
			}
		}

		/// <summary>
		/// FOR TESTS ONLY: pays the pending market purchase, which then succeeds (OnMarketPurchase).
		/// Returns false when no purchase is pending. Nothing in the game or the player calls this.
		/// </summary>
		public static bool TestPayPendingPurchase () {
			PurchasableVirtualItem item = _pending;
			if (item == null) return false;
			_pending = null;
			Debug.Log("SoomlaStore\tmarket purchase paid (test): " + item.ItemId);
			if (StoreEvents.OnMarketPurchase != null) StoreEvents.OnMarketPurchase(item, _pendingPayload, new Dictionary<string, string>());
			return true;
		}

		internal static void DropPending () {
			_pending = null;
		}

		/// <summary>The buyer leaves the billing dialog without paying.</summary>
		internal static void CancelPending () {
			PurchasableVirtualItem item = _pending;
			if (item == null || Time.frameCount <= _pendingFrame) return;
			_pending = null;
			Debug.Log("SoomlaStore\tmarket purchase cancelled, unpaid: " + item.ItemId);
			if (StoreEvents.OnMarketPurchaseCancelled != null) StoreEvents.OnMarketPurchaseCancelled(item);
		}
	}

	/// <summary>The platform's billing dialog in front of the game: unpaid, it is cancelled on the frame after it opened.</summary>
	public class BillingDialog : MonoBehaviour {
		internal static BillingDialog current;

		void Update () {
			StoreInventory.CancelPending();
		}
	}
}
