/*
 * Shows the upgrade screen. Start loops the hero's Idle animation and listens for life changes.
 * Each time the screen is enabled, it refreshes the lock, heart and play buttons, then either
 * opens a pending treasure chest or tells WeaponTutor the screen is showing, and scrolls the list
 * to the top.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;
using UnityEngine.UI;

public class UILevelup : MonoBehaviour {
    public GameObject playButton;
    public GameObject heartButton;
    public GameObject lockButton;
    public SkeletonAnimation hero;

    // Use this for initialization
    void Start () {
        hero.state.SetAnimation(0, "Idle", true);
        UIData.AddListener(UIDataProp.CurrentLife, OnUserCurrentLifeChange);
    }

    void OnDestroy()
    {
        UIData.RemoveListener(UIDataProp.CurrentLife, OnUserCurrentLifeChange);
    }

    public void OnPlayClicked()
    {
        GameController.Instance.EnterBattle();
    }

    public void OnReturnClicked()
    {
        GameController.Instance.ShowMultiFunc();
    }

    public void OnWeaponBoxClicked() {
        // The weapon box is found through UIBox.Get, which looks it up under TopUI by type name,
        // and is opened as a modal.
        UIBox.Get<UIWeaponBox>().Show(true);
        WeaponTutor.Instance.OnOpenWeaponUI();
    }

    public void OnHeroClicked() {
        // The hero object must carry a ComboAnimator. The component is looked up on every click.
        ComboAnimator ca = hero.GetComponent<ComboAnimator> ();
        ca.DoAction ();
    }

    public void OnHeartClicked()
    {
        GameController.ShowShopBox(PaySourceVia.UITab, ShopTabSelector.TAB_MATERIAL);
    }

    public void OnEnable()
    {
        UpdateButtons();

        // The treasure path applies only while the TreasureManager component is active and
        // enabled. Otherwise the tutor hook runs instead.
        if (TreasureManager.Instance.isActiveAndEnabled && TreasureManager.Instance.HasTreasure())
        {
            var chest = TreasureManager.Instance.GetTreasureInited();
            StartCoroutine(ShowTreasureBoxUI(chest));
        }
        else {
            WeaponTutor.Instance.OnLevelUpShow();
        }

        ScrollToTop();
    }

    IEnumerator ShowTreasureBoxUI(TreasureChest chest)
    {
        // The chest opens after a 0.3 second delay. It is cleared only after Show, so if this
        // object is disabled during the wait, Unity stops the coroutine and the treasure stays
        // pending for the next enable.
        yield return new WaitForSeconds(0.3f);
        UIBox.Get<UIOpenBox>().Show(chest);
        TreasureManager.Instance.ClearTreasure();
    }

    void ScrollToTop()
    {
        var sc = GetComponentInChildren<ScrollRect>();
        // A vertical normalised position of 1 is the top of the scroll content.
        sc.verticalNormalizedPosition = 1;
    }

    void OnUserCurrentLifeChange(object value)
    {
        UpdateButtons();
    }

    void UpdateButtons()
    {
        // This lock, heart and play logic is the same as in UIMultiFunc.UpdateButtons. It depends
        // only on LevelController's current level and the user's remaining lives.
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
