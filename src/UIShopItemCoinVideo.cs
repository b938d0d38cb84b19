/*
 * A free-coin row unlocked by watching a rewarded video. While the free-coin countdown runs, a
 * click is refused with a notice. Otherwise the ad manager plays a video with this object as the
 * listener. A successful reward grants the level-based coin award and restarts the countdown.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItemCoinVideo : MonoBehaviour,MTAdManagerRewardListener
{
    public Text desText;
    public Text desDes;
    
    private LangConfig _langConfig;
    private ShopConfig _shopConfig;
    private UIShopItem _item;
    private MTAdManager _adManager;
    /// <summary>
    /// The award is computed again here from the hero level at reward time, not taken from the
    /// value passed when the video started.
    /// </summary>
    void MTAdManagerRewardListener.OnRewardFinished(bool success)
    {
        if (success && _item != null)
        {
            User user = User.Instance;
            SystemItem awards = _shopConfig.GetCoinTabAward(_item.index,user.HeroLevel);
            user.GetAwardsWithCheckNoticeBox(awards, GotGoodsSourceVia.Ads);
            user.ResetFreeCoinsCountdown();
        }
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
        desText.text = _langConfig.Get("shop.item.video.text.0");
        desDes.text = _langConfig.Get("shop.item.video.des.0");
    }

    public void OnVideoButtonClicked()
    {
        // Any positive countdown blocks a new video.
        if (User.Instance.FreeCoinsCountdown > 0)
        {
            GameController.ShowMessage(LangConfig.Instance.Get("msg.title.notice"), LangConfig.Instance.Get("msg.noads"), null);
        }else
            _adManager.PlayRewardVideoOrShowNotice(this, VideoAdSourceVia.ShopCoin,_shopConfig.GetCoinTabAward(_item.index, User.Instance.HeroLevel));
    }
}
