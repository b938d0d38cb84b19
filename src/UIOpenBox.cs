/*
 * Dialog for opening a treasure chest. Show stores the chest and shows the one payment button that
 * matches the chest's open type. Each path, whether free, paid with diamonds or a successful
 * rewarded ad, ends in OnConfirmClick, which grants the chest item and schedules Close. Close
 * clears the chest and then lets the weapon tutorial check whether to start; the click handlers
 * rely on Show having set the chest first.
 */
using UnityEngine;
using UnityEngine.UI;
using MTUnity;

public class UIOpenBox : UIBox ,MTAdManagerRewardListener
{
	public Text chestInfo;
	public Text title;
	public Text diamondCostText;
	public GameObject normalButton;
	public GameObject diamondButton;
	public GameObject adsButton;
	public float awardDelayTime = 1.0f;

	private TreasureChest _chest;
	private int _diamondCost;

    /// <summary>
    /// Only a successful ad grants the chest; a false result leaves the dialog open.
    /// </summary>
    void MTAdManagerRewardListener.OnRewardFinished(bool success)
    {
        if (success)
        {
            OnConfirmClick();
        }
    }

	public void Show(TreasureChest chest)
	{
		base.Show(true);
		_diamondCost = Config.Get<BattleItemDropConfig>().diamondsNeededForOpenBox;
		_chest = chest;
		UpdateUI(chest.OpenBoxType);
	}

	void UpdateUI(TreasureChest.OpenType type)
	{
        normalButton.SetActive(type == TreasureChest.OpenType.Normal);
		adsButton.SetActive(type == TreasureChest.OpenType.Ads);
		diamondButton.SetActive(type == TreasureChest.OpenType.Diamond);

		LangConfig config = Config.Get<LangConfig>();
		title.text = config.Get("openBox.title");
		chestInfo.text = config.Get("openBox.description");
        // Labels are set only on the button left active above.
        if (normalButton.activeSelf)
        {
            normalButton.GetComponentInChildren<UnityEngine.UI.Text>().text = config.Get("openBox.useCoin");
        }
		if (adsButton.activeSelf)
		{
			adsButton.GetComponentInChildren<UnityEngine.UI.Text>().text = config.Get("openBox.useAds");
		}
        if (diamondButton.activeSelf)
        {
			diamondButton.GetComponentInChildren<UnityEngine.UI.Text>().text = config.Get("openBox.useDiamond");
			diamondCostText.text = "x" + _diamondCost;
        }
	}
	public void OnConfirmClick()
	{
        Debug.Log("click:" + _chest.OpenBoxType + "  rType:" + _chest.Item.type + "  value:" + _chest.Item.value);
        // Close runs after awardDelayTime when the award call returns true and with zero delay
        // otherwise; Invoke finds Close by its name, so renaming it breaks this.
        Invoke("Close", User.Instance.GetAwardsWithCheckNoticeBox(_chest.Item, GotGoodsSourceVia.TreaureChest) ? awardDelayTime : 0.0f);
	}
	public void OnDiamondClick()
	{
		// With too few diamonds nothing is spent and the shop opens on the diamond tab.
		if (User.Instance.Diamond >= _diamondCost) {
            User.Instance.CostDiamond(_diamondCost, new SystemItem(SystemItemType.OpenBoxDiamond, 1), 
                CostDiamondSourceVia.OpenBox);
			OnConfirmClick();
		} else {
			GameController.ShowShopBox(PaySourceVia.OpenBox, ShopTabSelector.TAB_DIAMOND);
		}
	}
	public void OnAdsClick()
	{
		SingleObject.Get<MTAdManager>().PlayRewardVideoOrShowNotice(this, VideoAdSourceVia.OpenBox, _chest.Item);
	}

    public override void Close()
	{
		_chest = null;
		base.Close ();
		WeaponTutor.Instance.OnLevelUpShow();
	}
}
