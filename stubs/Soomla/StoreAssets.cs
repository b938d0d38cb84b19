// Stand-in for Soomla's Unity store (Soomla.Store): the store's item model. An IStoreAssets gives
// the currencies, goods, currency packs and categories; a purchasable item is bought with market
// money (PurchaseWithMarket and its MarketItem, the product of the platform's billing).
namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion ();
		VirtualCurrency[] GetCurrencies ();
		VirtualGood[] GetGoods ();
		VirtualCurrencyPack[] GetCurrencyPacks ();
		VirtualCategory[] GetCategories ();
	}

	public abstract class VirtualItem {
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem (string name, string description, string itemId) {
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		public override string ToString () {
			return GetType().Name + "(" + ItemId + ", " + Name + ")";
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency (string name, string description, string itemId) : base(name, description, itemId) {
		}
	}

	public abstract class PurchaseType {
	}

	/// <summary>
	/// A market product. Its localized price fields (MarketPriceAndCurrency, MarketPriceMicros,
	/// MarketCurrencyCode) come from the billing service's item refresh; this stand-in has no
	/// billing service, so they stay empty and only Price, the default given in the assets, is known.
	/// </summary>
	public class MarketItem {
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency = string.Empty;
		public long MarketPriceMicros;
		public string MarketCurrencyCode = string.Empty;
		public string MarketTitle = string.Empty;
		public string MarketDescription = string.Empty;

		public MarketItem (string productId, double price) {
			ProductId = productId;
			Price = price;
		}
	}

	public class PurchaseWithMarket : PurchaseType {
		public MarketItem MarketItem;

		public PurchaseWithMarket (string productId, double price) {
			MarketItem = new MarketItem(productId, price);
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem (string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId) {
			PurchaseType = purchaseType;
		}
	}

	public class VirtualGood : PurchasableVirtualItem {
		public VirtualGood (string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) {
		}
	}

	/// <summary>A pack that gives CurrencyAmount of the currency CurrencyItemId when bought.</summary>
	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack (string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) {
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public class VirtualCategory {
		public string Name;
		public System.Collections.Generic.List<string> GoodItemIds;
	}
}
