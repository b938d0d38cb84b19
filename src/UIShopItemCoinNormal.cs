/*
 * One coin pack row. Its icon and price come from the item's shop entry. ShopConfig works out the
 * coin amount from the row index and the hero level, so the row redraws whenever the hero level
 * changes. Buying spends diamonds and then grants the coins; when the balance is short, it opens
 * the shop's diamond tab instead.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItemCoinNormal : MonoBehaviour
{

    public GameObject[] iconPerfabs;
    public Transform iconHolder;

    public Text titleText;
    public Text buttonText;
    
    private User _user;
    private ShopConfig _shopConfig;
    private GameObject _icon;
    private UIShopItem _item;
	void Start ()
	{
	    _user = User.Instance;
        _item = GetComponent<UIShopItem>();
        _shopConfig = Config.Get<ShopConfig>();
        UpdateUI();
        UIData.AddListener(UIDataProp.HeroLevel, OnHeroLevelChange);
	}

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.HeroLevel, OnHeroLevelChange);
    }
	
	void UpdateUI()
	{
        if (iconPerfabs.Length > 0)
        {
            // The previous icon is destroyed first so that redraws do not stack icons.
            if (_icon != null)
            {
                Destroy(_icon);    
            }
            
            // The modulo wraps the icon index into the prefab list: iconIndex 7 with 3 prefabs
            // picks prefab 1.
            int index = _item.itemInfo.iconIndex % iconPerfabs.Length;
            _icon = Instantiate(iconPerfabs[index]);
            _icon.transform.SetParent(iconHolder,false);
        }
        
        titleText.text = SystemItem.GetSystemItemDes(_shopConfig.GetCoinTabAward(_item.index,_user.HeroLevel));
        buttonText.text = Helper.formatLargeNumber(_item.itemInfo.cost);
	}

    public void OnButtonClicked()
    {
        // Too few diamonds opens the shop on the diamond tab instead of buying.
        if((ulong)_user.Diamond < _item.itemInfo.cost)
        {
            GameController.ShowShopBox(PaySourceVia.BuyCoin, ShopTabSelector.TAB_DIAMOND);
        }
        else
        {
            // The award is recomputed at click time, so it matches the current hero level rather
            // than the level at the last redraw.
            SystemItem awards = _shopConfig.GetCoinTabAward(_item.index,_user.HeroLevel);
            _user.CostDiamond((int)_item.itemInfo.cost,awards, CostDiamondSourceVia.BuyCoin);
            _user.GetAwardsWithCheckNoticeBox(awards, GotGoodsSourceVia.Shop);
        }
    }

    void OnHeroLevelChange(object value)
    {
        UpdateUI();
    }
}
