/*
 * A piece pack row bought with diamonds. It draws an icon chosen from iconIndex, the award
 * description and the cost. A click spends diamonds and grants the pieces, or opens the shop on
 * its diamond tab when the balance is short.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItemPieceNormal : MonoBehaviour 
{
    public GameObject[] iconPerfabs;
    public Transform iconHolder;

    public Text titleText;
    public Text buttonText;
    
    private User _user;
    private GameObject _icon;
    private UIShopItem _item;
	void Start ()
	{
	    _user = User.Instance;
        _item = GetComponent<UIShopItem>();
        UpdateUI();
	}
	
	void UpdateUI()
	{
        if (iconPerfabs.Length > 0)
        {
            if (_icon != null)
            {
                Destroy(_icon);    
            }
            
            // Wraps the index into the prefab list. With no prefabs, no icon is drawn.
            int index = _item.itemInfo.iconIndex % iconPerfabs.Length;
            _icon = Instantiate(iconPerfabs[index]);
            _icon.transform.SetParent(iconHolder,false);
        }
        
        titleText.text = SystemItem.GetSystemItemsDes(_item.itemInfo.awards);
        buttonText.text = Helper.formatLargeNumber(_item.itemInfo.cost);
	}

    public void OnButtonClicked()
    {
        // Too few diamonds opens the shop on the diamond tab instead of buying.
        if((ulong)_user.Diamond < _item.itemInfo.cost)
        {
            GameController.ShowShopBox(PaySourceVia.BuyPiece, ShopTabSelector.TAB_DIAMOND);
        }
        else
        {
            // The cost is cast to int for the spend call, while the balance check above compares
            // as ulong.
            _user.CostDiamond((int)_item.itemInfo.cost, _item.itemInfo.awards, CostDiamondSourceVia.BuyPiece);
            _user.GetAwardsWithCheckNoticeBox(_item.itemInfo.awards, GotGoodsSourceVia.Shop);
        }
    }
}
