using System;
using System.IO;
using UnityEngine;
using Facebook.Unity;
using MTUnity;

/// <summary>
/// Switches between the level map, the menu, the upgrade screen and the battle, opens the boxes
/// that every screen shares, and runs the profile's lifecycle: login at start and on resume, the
/// life and daily-diamond ticks, a save whenever the profile is dirty, and logout with a save on
/// pause and quit.
/// </summary>
public class GameController : MonoBehaviour
{
    public UIEnter enterUI;
    public UIMultiFunc multiFuncUI;
    public UILevelup levelupUI;
    public BattleController battle;
    public UIGuideMask guideMask;
    public UIGuideFinger guideFinger;
    /// <summary>
    /// Seconds of real time between two profile ticks (life regeneration, daily diamonds, save).
    /// </summary>
    public float tickInterval = 1.0f;

    private float _tickTime;
    private bool _loggedIn;
    private bool _saved;

    public static GameController Instance
    {
        get { return SingleObject.Get<GameController>(); }
    }

    void Awake()
    {
        // The profile is loaded once the configs, the tracker and the server time are up, before
        // any screen reads it.
        User.Instance.Dirty = true;
    }

    void Start()
    {
        FacebookHelper.Init();
        Login();
        ShowEnter();
        // Ticks once at once, so the first save and the daily-diamond status come with the map.
        Tick();
    }

    void Update()
    {
        // Real time, so lives still regenerate while a battle is paused (time scale 0).
        _tickTime += Time.unscaledDeltaTime;
        if (_tickTime >= tickInterval)
        {
            _tickTime = 0;
            Tick();
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            Logout();
        }
        else
        {
            Login();
        }
    }

    void OnApplicationQuit()
    {
        // Quit follows a pause, which has already logged out; then only the save is left.
        Logout();
        Save();
    }

    private void Login()
    {
        if (_loggedIn)
        {
            return;
        }
        _loggedIn = true;
        // Login also runs the life regeneration for the time spent away.
        User.Instance.OnUserLogin();
    }

    private void Logout()
    {
        if (!_loggedIn)
        {
            return;
        }
        _loggedIn = false;
        User.Instance.OnUserLogout();
        Save();
    }

    private void Tick()
    {
        User user = User.Instance;
        user.LifeRegenTick();
        user.DailyDiamondAwardTick();
        if (user.Dirty)
        {
            Save();
        }
    }

    private void Save()
    {
        // Once saved, a missing save file means the cheat's reset deleted it: nothing writes it
        // again, so the next start is a new install.
        if (_saved && !File.Exists(Application.persistentDataPath + "/ud.bin"))
        {
            return;
        }
        SaveLoad.Save();
        _saved = true;
        User.Instance.Dirty = false;
    }

    #region Screens

    public void ShowEnter()
    {
        ShowScreen(enterUI.gameObject);
    }

    public void ShowMultiFunc()
    {
        ShowScreen(multiFuncUI.gameObject);
    }

    public void ShowLevelup()
    {
        ShowScreen(levelupUI.gameObject);
    }

    /// <summary>
    /// Enters the level chosen on the map, or the given level (as the end screen's Next passes it).
    /// A battle costs a heart; without one the shop opens on its heart tab instead.
    /// </summary>
    public void EnterBattle(int level = 0)
    {
        if (User.Instance.CurrentLife <= 0)
        {
            ShowShopBox(PaySourceVia.UITab, ShopTabSelector.TAB_MATERIAL);
            return;
        }
        if (level <= 0)
        {
            level = LevelController.Instance.CurrentLevel;
        }
        // The user's newest level goes on from the stage saved in the profile.
        LevelController.Instance.InitWithLevelSelected(level, true);
        ShowScreen(battle.gameObject);
        // Showing the battle enables it first, so this first run spends the heart.
        battle.PrepareRunGame();
    }

    /// <summary>
    /// Shows one screen and hides the others; the screen is hidden first so that its OnEnable runs
    /// after the others' OnDisable.
    /// </summary>
    private void ShowScreen(GameObject screen)
    {
        GameObject[] screens = { enterUI.gameObject, multiFuncUI.gameObject, levelupUI.gameObject, battle.gameObject };
        foreach (GameObject s in screens)
        {
            if (s != screen)
            {
                s.SetActive(false);
            }
        }
        screen.SetActive(true);
    }

    #endregion

    #region Guide

    public void ShowGuideMask(RectTransform target, float scale)
    {
        guideMask.gameObject.SetActive(true);
        guideMask.Show(target, scale);
    }

    public void HideGuideMask()
    {
        guideMask.gameObject.SetActive(false);
    }

    public void ShowGuideFinger(Vector3 pos)
    {
        guideFinger.gameObject.SetActive(true);
        guideFinger.Show(pos);
    }

    public void HideGuideFinger()
    {
        guideFinger.gameObject.SetActive(false);
    }

    #endregion

    #region Boxes

    /// <summary>
    /// Opens the shop on a tab, keeping where the player came from for the purchase tracking. With
    /// no tab (as from the resurrect box) it opens on the diamonds.
    /// </summary>
    public static void ShowShopBox(PaySourceVia via, int tabIndex = ShopTabSelector.TAB_DIAMOND)
    {
        GetShopBox().Show(tabIndex, via);
    }

    public static UIShopBox GetShopBox()
    {
        return UIBox.Get<UIShopBox>();
    }

    public static void ShowMessage(string title, string content, Action onClose = null)
    {
        UIBox.Get<UIPromptBox>().Show(title, content, onClose);
    }

    public static void ShowNPCBox(string text, Action onOK = null, bool modal = false)
    {
        UIBox.Get<UINPCBox>().Show(text, onOK, modal);
    }

    public static void CloseNPCBox()
    {
        UIBox.Get<UINPCBox>().Close();
    }

    public static void ShowSettingsBox()
    {
        UIBox.Get<UISettingsBox>().Show(true);
    }

    /// <summary>
    /// Shares the game's store page through Facebook.
    /// </summary>
    public static void Share()
    {
        Uri link = new Uri("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
        FB.ShareLink(link, Application.productName, string.Empty, null, OnShared);
    }

    private static void OnShared(IShareResult result)
    {
        Debug.Log("Share\t" + (result.Cancelled ? "cancelled" : (result.Error ?? "done")));
    }

    #endregion
}
