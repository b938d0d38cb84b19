/*
 * Offers a way back into the battle after death. With a stone, only the continue button shows.
 * Without one, the box offers a rewarded video, a diamond purchase or closing. A successful ad or
 * purchase switches the box to the stone view, and confirming calls DoResurrect before closing and
 * resuming.
 */
using UnityEngine;
using UnityEngine.UI;


using MTUnity;

public class UIResurrectBox : UIBox, MTAdManagerRewardListener
{
    public Text title;
    public Text desc;
    public GameObject okButton;
    public GameObject adsButton;
    public GameObject diamondButton;
    public GameObject closeButton;
    public Text okButtonText;
    public Text adsText;
    public Text diamondText;
    public Text diamonNumText;
    LangConfig _langConfig;
    /// <summary>
    /// The cost is read again from BattleItemDropConfig on every Show.
    /// </summary>
    int _diamondCost;
    void MTAdManagerRewardListener.OnRewardFinished(bool success)
    {
        if (success)
        {
            // A watched ad switches to the continue view. It also restarts the free-coins
            // countdown that UIMultiFunc's coin ad uses.
            UpdateUI(true);
            User.Instance.ResetFreeCoinsCountdown();
        }
    }


    /// <summary>
    /// Here the bool means hasStone, not modal. The box is still made modal by calling
    /// base.Show(true) explicitly.
    /// </summary>
    public void Show(bool hasStone)
    {
        _diamondCost = Config.Get<BattleItemDropConfig>().diamondsNeededForResurrection;
        _langConfig = Config.Get<LangConfig>();
        title.text = _langConfig.Get("resurrectBox.title");
        okButtonText.text = _langConfig.Get("resurrectBox.continue");

        UpdateUI(hasStone);

        base.Show(true);
    }

    void UpdateUI(bool hasStone)
    {
        adsButton.SetActive(!hasStone);
        if (adsButton.activeSelf)
        {
            if (!SingleObject.Get<MTAdManager>().HasRewardVideoReady())
            {
            }
        }
        diamondButton.SetActive(!hasStone);
        closeButton.SetActive(!hasStone);
        okButton.SetActive(hasStone);
        if (hasStone)
        {
            desc.text = _langConfig.Get("resurrectBox.useStone");
        }
        else
        {
            // The price text is only written when no stone is available.
            diamonNumText.text = "x"+_diamondCost.ToString();
            diamondText.text = _langConfig.Get("resurrectBox.diamond");
            desc.text = _langConfig.Get("resurrectBox.desc");
        }
    }

    public void OnExitClicked()
    {
        Close();
        BattleController.instance.ResumeGame();
    }

    public void OnConfirmClicked()
    {
        BattleController.instance.DoResurrect();
        // A confirmed resurrection reuses the exit path to close the box and resume the battle.
        OnExitClicked();
    }

    public void OnAdsClicked()
    {
        int freeCoinsCountdown = User.Instance.FreeCoinsCountdown;
        if (freeCoinsCountdown > 0)
        {
            // The countdown in seconds is shown as minutes and seconds. For example, 125 becomes
            // "02:05".
            GameController.ShowMessage(LangConfig.Instance.Get("msg.title.notice"), string.Format(LangConfig.Instance.Get("msg.resurrectCooldown"), string.Format("{0:00}:{1:00}", freeCoinsCountdown / 60, freeCoinsCountdown % 60)));
        }
        else
        {
            SingleObject.Get<MTAdManager>().PlayRewardVideoOrShowNotice(this, VideoAdSourceVia.Resurrect, new SystemItem(SystemItemType.Resurrect, 1));
        }
    }
    public void OnDiamondClicked()
    {
        if (User.Instance.Diamond >= _diamondCost)
        {
            // The diamond cost is charged only when the balance covers it, and the box then
            // switches to the continue view.
            User.Instance.CostDiamond(_diamondCost, new SystemItem(SystemItemType.Resurrect, 1), CostDiamondSourceVia.Resurrect);
            UpdateUI(true);
        }
        else
        {
            // When diamonds run short, the shop opens on top and this box stays open.
            GameController.ShowShopBox(PaySourceVia.Resurrect);
        }
    }
}
