/*
 * A heart row earned by watching a rewarded video. A click plays an ad only when the user has no
 * lives left, and a successful reward grants the entry's awards.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItemHeartVideo : MonoBehaviour ,MTAdManagerRewardListener
{
    public Text desText;
    public Text desDes;

    private LangConfig _langConfig;
    private UIShopItem _item;
    private MTAdManager _adManager;
    void MTAdManagerRewardListener.OnRewardFinished(bool success)
    {
        if (success && _item != null)
            User.Instance.GetAwardsWithCheckNoticeBox(_item.itemInfo.awards, GotGoodsSourceVia.Ads);
    }
	
	void Start ()
	{
        _langConfig = Config.Get<LangConfig>();
	    _item = GetComponent<UIShopItem>();
        _adManager = SingleObject.Get<MTAdManager>();
        UpdateUI();
	}

    void UpdateUI()
    {
        desText.text = _langConfig.Get("shop.item.video.text.2");
        desDes.text = _langConfig.Get("shop.item.video.des.2");
    }

    public void OnVideoButtonClicked()
    {

        // With one or more lives, the click does nothing and shows no notice.
        if (User.Instance.CurrentLife == 0)
        {
            _adManager.PlayRewardVideoOrShowNotice(this, VideoAdSourceVia.ShopHeart,_item.itemInfo.awards);
        }
    }
}
