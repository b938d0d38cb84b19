/*
 * Shows the daily diamond offer and acts on it, using the state the user reports: Get, Buy or
 * Wait. The text refreshes when a DailyDiamond data change is broadcast. In Get state the button
 * claims the free award. In Buy state it starts a store purchase, with this object as the listener
 * that records a successful purchase on the user.
 */
using MTUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIBindingDailyDiamond : MonoBehaviour,MTSoomlaStoreIAPListener
{
    public Text titleText;
    public Text desText;

    private LangConfig _langConfig;
    private GlobalConfig _globalConfig;
    private MTSoomlaStore _soomlaStore;
    private User _user;
    private StoreItem _storeitem;
    /// <summary>
    /// A failed purchase changes nothing.
    /// </summary>
    void MTSoomlaStoreIAPListener.OnMarketPurchaseFinished(bool success)
    {
        if (success)
        {
            _user.IsOpenGotDailyDiamondAward = true;
        }
    }
    void Start () {
	    _langConfig = Config.Get<LangConfig>();
	    _globalConfig = Config.Get<GlobalConfig>();
	    _soomlaStore = SingleObject.Get<MTSoomlaStore>();
	    // The store item and both localization keys use dailyDiamondStoreId, so the title, price
	    // and purchase all refer to the same offer.
	    _storeitem = Config.Get<StoreConfig>().GetItem(_globalConfig.dailyDiamondStoreId);
	    _user = User.Instance;
	    UIData.AddListener(UIDataProp.DailyDiamond,OnDailyDiamondChange);
	    titleText.text = _langConfig.Get("iap.name." + _globalConfig.dailyDiamondStoreId);
	    UpdateUI();
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.DailyDiamond, OnDailyDiamondChange);
    }

    void UpdateUI()
    {
        DailyDiamondStatus status = _user.GetDailyDiamondStatus();
        if (status == DailyDiamondStatus.Get)
        {
            desText.text = _langConfig.Get("common.free.diamonds");
        }else if (status == DailyDiamondStatus.Buy)
        {
            // The localized template receives the store price as argument 0 and the award amount
            // as argument 1.
            desText.text = string.Format(_langConfig.Get("iap.des." + _globalConfig.dailyDiamondStoreId),
                _soomlaStore.PriceOfStoreItem(_storeitem),
                _globalConfig.dailyDiamondAwardValue.ToString());
        }else if (status == DailyDiamondStatus.Wait)
        {
            // This countdown is drawn only at start and on DailyDiamond changes, because this
            // script has no per-frame update.
            desText.text = _user.GetDailyDiamondCountDown();
        }
    }

    public virtual void OnDailyDiamondChange(object value)
    {
        UpdateUI();
    }

    /// <summary>
    /// In Wait state a click does nothing.
    /// </summary>
    public void OnButtonClicked()
    {
        DailyDiamondStatus status = _user.GetDailyDiamondStatus();
        if (status == DailyDiamondStatus.Get)
        {
            _user.GotDailyDiamondAward();
        }else if (status == DailyDiamondStatus.Buy)
        {
            _soomlaStore.BuyStoreItem(_storeitem, this, PaySourceVia.DailyDiamond);
        }
    }
}
