/*
 * A piece row earned by watching a rewarded video. Each click asks the ad manager to play a video
 * or show its notice, and a successful reward grants the entry's awards. Unlike the coin and heart
 * video rows, it has no countdown or life condition.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItemPieceVideo : MonoBehaviour ,MTAdManagerRewardListener
{
    public Text desText;
    public Text desDes;
    
    private LangConfig _langConfig;
    private ShopConfig _shopConfig;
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
        _shopConfig = Config.Get<ShopConfig>();
        _item = GetComponent<UIShopItem>();
        _adManager = SingleObject.Get<MTAdManager>();
        UpdateUI();
	}

    void UpdateUI()
    {
        desText.text = _langConfig.Get("shop.item.video.text.3");
        desDes.text = _langConfig.Get("shop.item.video.des.3");
    }

    public void OnVideoButtonClicked()
    {
        _adManager.PlayRewardVideoOrShowNotice(this, VideoAdSourceVia.ShopPiece,_item.itemInfo.awards);
        
    }
}
