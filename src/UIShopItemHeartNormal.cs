/*
 * A heart pack row bought with diamonds. It shows the first award's amount and the diamond cost.
 * On click, it spends diamonds and grants the awards, or opens the shop's diamond tab if the
 * balance is short.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItemHeartNormal : MonoBehaviour 
{
    public Text titleText;
    public Text iconText;
    public Text buttonText;

    private UIShopItem _item;
	// Use this for initialization
	void Start ()
	{
	    _item = GetComponent<UIShopItem>();
	    UpdateUI();
	}


    void UpdateUI()
    {
        titleText.text = SystemItem.GetSystemItemsDes(_item.itemInfo.awards);
        iconText.text = Helper.formatLargeNumber(_item.itemInfo.awards[0].value);
        buttonText.text = Helper.formatLargeNumber(_item.itemInfo.cost);
    }

    public void OnButtonClicked()
    {
        User user = User.Instance;
        if ((ulong)user.Diamond < _item.itemInfo.cost)
        {
            GameController.ShowShopBox(PaySourceVia.BuyHeart, ShopTabSelector.TAB_DIAMOND);
        }
        else
        {
            // Diamonds are spent before the awards are granted.
            user.CostDiamond((int)_item.itemInfo.cost, _item.itemInfo.awards, CostDiamondSourceVia.BuyHeart);
            user.GetAwardsWithCheckNoticeBox(_item.itemInfo.awards, GotGoodsSourceVia.Shop);
        }
    }
}
