/*
 * Runs the main menu hub. Its buttons route to the upgrade, battle, shop, share, rate and settings
 * screens, and it offers a rewarded video for free coins. Start scales the background to the
 * screen's aspect ratio once and registers a life listener, which OnDestroy removes. Each enable
 * refreshes the buttons.
 */
using UnityEngine;

using MTUnity;

public class UIMultiFunc : MonoBehaviour, MTAdManagerRewardListener {
    public GameObject playButton;
    public GameObject heartButton;
    public GameObject lockButton;
    public RectTransform bgRect;

    /// <summary>
    /// This is called back by MTAdManager because OnGetCoinsClicked passes this object as the
    /// listener. On success it grants the first coin-tab award for the hero's level and restarts
    /// the free-coins countdown.
    /// </summary>
    void MTAdManagerRewardListener.OnRewardFinished(bool succ)
    {
        if (succ)
        {
            User user = User.Instance;
            ShopConfig config = Config.Get<ShopConfig>();
            SystemItem award = config.GetCoinTabAward(0, user.HeroLevel);
            user.GetAwardsWithCheckNoticeBox(award, GotGoodsSourceVia.Ads);
            user.ResetFreeCoinsCountdown();
        }
    }

    // Use this for initialization
    void Start () {
        UIData.AddListener(UIDataProp.CurrentLife, OnUserCurrentLifeChange);

        // Integer division is avoided by multiplying by 1.0f before dividing.
        float ratio = Screen.width * 1.0f / Screen.height;
        float prefabRatio = 0.5625f;
        RectTransform rect = bgRect;
        // 0.5625 is 9:16. A 1080x1920 screen keeps its scale. A 1080x2340 screen has a ratio of
        // about 0.4615, so the scale is multiplied by about 0.82. Start runs once, so the scale is
        // applied only once.
        rect.localScale = rect.localScale * (ratio / prefabRatio);
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.CurrentLife, OnUserCurrentLifeChange);
    }

    void OnEnable()
    {
        // The lock state follows LevelController, which has no listener here, so the buttons are
        // recomputed on each enable.
        UpdateButtons();
    }

    // Update is called once per frame
    void Update () {
    }

    public void OnUpgradeClicked()
    {
        GameController.Instance.ShowLevelup();
    }

    public void OnPlayClicked()
    {
        GameController.Instance.EnterBattle();
    }

    public void OnHeartClicked()
    {
        GameController.ShowShopBox(PaySourceVia.UITab, ShopTabSelector.TAB_MATERIAL);
    }

    public void OnExitClicked()
    {
        GameController.Instance.ShowEnter();
    }

    public void OnGetCoinsClicked()
    {
        // While the countdown is positive, the click does nothing. UIResurrectBox's ad button uses
        // the same countdown.
        if (User.Instance.FreeCoinsCountdown > 0)
        {
            return;
        }
        MTAdManager adManager = SingleObject.Get<MTAdManager>();
        // The award is passed along with the request, and the reward itself is granted in
        // OnRewardFinished.
        adManager.PlayRewardVideoOrShowNotice(this, VideoAdSourceVia.MultiFuncCoin, Config.Get<ShopConfig>().GetCoinTabAward(0, User.Instance.HeroLevel));
    }

    public void OnShareClicked()
    {
        GameController.Share();
    }

    public void OnRateClicked()
    {
        Platform.RateApp();
    }

    public void OnOptionsClicked()
    {
        GameController.ShowSettingsBox();
    }

    void OnUserCurrentLifeChange(object value)
    {
        UpdateButtons();
    }

    void UpdateButtons()
    {
        if (!LevelController.Instance.IsCurrentLevelUnlocked())
        {
            lockButton.SetActive(true);
            heartButton.SetActive(false);
            playButton.SetActive(false);
        }
        else
        {
            lockButton.SetActive(false);
            if (User.Instance.CurrentLife == 0)
            {
                heartButton.SetActive(true);
                playButton.SetActive(false);
            }
            else
            {
                heartButton.SetActive(false);
                playButton.SetActive(true);
            }
        }
    }
}
