/*
 * A diamond pack row sold through the store. The shop entry's cost field holds a store item id.
 * The row compares this pack's price with a configured base pack to split the diamond count into a
 * base part and a bonus. A click starts a purchase tagged with the context the shop box was opened
 * with, and a successful purchase grants the entry's awards.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItemDiamondNormal : MonoBehaviour ,MTSoomlaStoreIAPListener{
    
    public GameObject[] iconPerfabs;
    public Transform iconHolder;

    public Text titleText;
    public Text desText;
    public Text appendText;
    public Text buttonText;
    
    private GameObject _icon;
    private UIShopItem _item;
    private StoreItem _storeitem;
    private StoreItem _baseitem;
    private ShopConfig _shopConfig;
    private MTSoomlaStore _soomlaStore;

    void MTSoomlaStoreIAPListener.OnMarketPurchaseFinished(bool success)
    {
        if (success)
            User.Instance.GetAwardsWithCheckNoticeBox(_item.itemInfo.awards, GotGoodsSourceVia.Shop);
    }
    
	void Start ()
	{
	    _soomlaStore = SingleObject.Get<MTSoomlaStore>();
        _item = GetComponent<UIShopItem>();
        _shopConfig = Config.Get<ShopConfig>();
	    StoreConfig storeConfig = Config.Get<StoreConfig>();
        // Here cost is used as a store item id, not as a price.
        _storeitem = storeConfig.GetItem((int)_item.itemInfo.cost);
        _baseitem = storeConfig.GetItem((int)_shopConfig.dimondBaseItem.cost);

        UpdateUI();
	}
	
	void UpdateUI () 
	{

	    if (iconPerfabs.Length > 0)
	    {
	        if (_icon != null)
	        {
	            Destroy(_icon);    
	        }
            
	        int index = _item.itemInfo.iconIndex % iconPerfabs.Length;
            _icon = Instantiate(iconPerfabs[index]);
            _icon.transform.SetParent(iconHolder,false);
	    }
	    titleText.text = SystemItem.GetSystemItemsDes(_item.itemInfo.awards);
        // The base amount is the price ratio times the base pack's diamonds: prices of 10 and 2
        // with a 100-diamond base pack give 500.
        ulong baseValue = (ulong)(_storeitem.defaultPrice/_baseitem.defaultPrice) *  _shopConfig.dimondBaseItem.awards[0].value;

        // The bonus is whatever remains of the first award: 600 diamonds against a base of 500
        // leaves 100. A bonus of zero clears the bonus text.
        ulong appendValue = _item.itemInfo.awards[0].value - baseValue;
	    desText.text = Helper.formatLargeNumber(baseValue);
        if (appendValue == 0)
        {
            appendText.text = string.Empty;
        }
        else
            appendText.text = "+" + Helper.formatLargeNumber(appendValue) + " " + Config.Get<LangConfig>().Get("shop.item.add.1");

	    buttonText.text = _soomlaStore.PriceOfStoreItem(_storeitem);
        // An empty store price string falls back to the configured default price with a dollar
        // sign.
        if(buttonText.text.Length == 0)
        {
            buttonText.text += "$" + _storeitem.defaultPrice;
        }
	}

    public void OnButtonClicked()
    {
	    _soomlaStore.BuyStoreItem(_storeitem, this, GameController.GetShopBox().currPaySourceVia);
    }

}
