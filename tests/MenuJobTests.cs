/*
 * Each fact starts its own TestGame and drives the screens by clicking objects named by scene
 * path. It then checks the results three ways: the texts the screens show, the state kept on
 * User.Instance, and the tab-separated lines the game writes to its log. A fresh profile starts
 * with 300 coins, 20 diamonds and a full 5 lives, and most expected numbers are traced from that.
 * Billing goes through ClickAndPay, so a purchase counts only once it is paid. Persistence is
 * tested by quitting and starting a second TestGame on the first one's Home.
 */
using System;
using System.Globalization;
using System.Threading;
using MTUnity;
using Soomla.Store;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the screens between battles (DESIGN.md 10-21, 23, 25): upgrades, weapons, shop,
/// videos, daily diamonds, lives, settings, profile, analytics, cheat, texts, GoogleAuth, share.
/// </summary>
public class MenuJobTests
{
    /// <summary>Clicks a button and pays the purchase it starts before the billing dialog gives up.</summary>
    static void ClickAndPay(TestGame game, string button)
    {
        // Program.Click returns false when the button cannot be clicked, so asserting it makes the
        // test fail at the click rather than later at an unpaid purchase.
        Assert.True(Program.Click(button));
        // Asserting the result fails the test when no purchase is pending, for example when the
        // click started none.
        Assert.True(StoreInventory.TestPayPendingPurchase());
        // The short wait gives the paid purchase time to reach the user's goods before the caller
        // checks them.
        game.Wait(0.1f);
    }

    [Fact]
    public void Job10_HeroTowerAndFairyLevelUpWithCoins()
    {
        using var game = new TestGame();
        // The upgrade screen as a battle's Exit leaves it, the battle hidden behind it.
        User.Instance.SaveGameProgress(2, 1);
        game.Click("UIEnter/NextButton");
        game.Click("UIEnter/PlayButton");
        game.Wait(1);
        game.Click("PauseButton");
        game.Click("UIPauseBox/ExitButton");
        // The three level-ups run in this order against the 300 starting coins: hero 100, then
        // tower 80, then fairy 60, leaving 60.
        game.Click("HeroLevelup/LevelupButton");
        game.Click("TowerLevelup/LevelupButton");
        game.Click("FairyLevelup/LevelupButton");

        // 300 coins less 100, 80 and 60; each shows its new level and damage.
        Assert.Equal("60", game.Text("TopBar/CoinButton/Coin"));
        Assert.Equal("Lv 2", game.Text("HeroLevelup/LevelText"));
        Assert.Equal("Lv 2", game.Text("TowerLevelup/LevelText"));
        Assert.Equal("Lv 2", game.Text("FairyLevelup/LevelText"));
        Assert.Equal("7", game.Text("TowerLevelup/Damage"));
        Assert.Equal(2, User.Instance.FairyLevel);
        // Hero level 3 costs 130: too dear now.
        Assert.Equal("130", game.Text("HeroLevelup/LevelupButton/Cost"));
        // With 60 coins left and a cost of 130, the button must refuse the click, so Program.Click
        // returns false.
        Assert.False(Program.Click("HeroLevelup/LevelupButton"));
    }

    [Fact]
    public void Job11_SkillLevelUpWithCoinsLockedByHeroLevel()
    {
        using var game = new TestGame();
        // Added to the 300 starting coins this makes 1300, enough for hero level 2 (100) and
        // Freeze level 2 (300).
        User.Instance.AddGoodsSimply(SystemItemType.Coin, 1000);
        game.Click("SettingButton");
        game.Click("UpgradeButton");
        Assert.Equal("UNLOCK", game.Text("FreezeLevelup/LevelupButton/Action"));
        Assert.Equal("Hero Lv.2", game.Text("FreezeLevelup/LevelupButton/Cost"));
        // While the hero level is too low the button is locked, whatever coins are held.
        Assert.False(Program.Click("FreezeLevelup/LevelupButton"));

        // Hero level 2 unlocks Freeze; its level 2 costs 300 coins.
        game.Click("HeroLevelup/LevelupButton");
        Assert.Equal("FREEZE Lv.1", game.Text("FreezeLevelup/Name"));
        game.Click("FreezeLevelup/LevelupButton");
        Assert.Equal("FREEZE Lv.2", game.Text("FreezeLevelup/Name"));
        Assert.Equal("60% Freeze Damage / 120% After Damage / 3.5s", game.Text("FreezeLevelup/Numbers"));
        // 1300 less 100 for the hero and 300 for Freeze leaves 900.
        Assert.Equal(900UL, User.Instance.Coin);
        Assert.Equal("Hero Lv.3", game.Text("HolyShieldLevelup/LevelupButton/Cost"));
    }

    [Fact]
    public void Job12_WeaponTutorBuyEquipAndLevelUpWithPieces()
    {
        using var game = new TestGame();
        User user = User.Instance;
        // Level 2 reached: the weapon guide starts on the upgrade screen.
        user.SaveGameProgress(2, 1);
        // The weapon guide only starts when pieces are held, so they are added before the upgrade
        // screen opens.
        user.AddGoodsSimply(SystemItemType.WeaponPiece, 200);
        game.Click("SettingButton");
        game.Click("UpgradeButton");
        Assert.Equal("You have weapon pieces! Open the weapons.", game.Text("UINPCBox/LargePanel/LargeText"));
        Assert.True(game.IsActive("UIGuideFinger"));
        game.Click("WeaponBoxButton");
        Assert.Equal("Buy your first weapon with the pieces.", game.Text("UINPCBox/LargePanel/LargeText"));

        // The first weapon bought (20 pieces) is equipped and the guide ends.
        game.Click("Weapon0/BuyButton");
        Assert.False(game.IsActive("UINPCBox"));
        Assert.False(game.IsActive("UIGuideFinger"));
        Assert.True(game.IsActive("Weapon0/Equipped"));
        Skeleton hero = GameObject.Find("UILevelup/Hero").GetComponent<SkeletonAnimation>().Skeleton;
        // The hero shown on the level-up screen switches to the skin of the equipped weapon, so
        // the skin name is checked as well as the Equipped mark.
        Assert.Equal("weapon0", hero.skinName);

        // Another (40 pieces) is bought, then equipped.
        game.Click("Weapon1/BuyButton");
        // A second weapon is not equipped on purchase; its button turns to EQUIP and needs a
        // second click.
        Assert.Equal("EQUIP", game.Text("Weapon1/BuyButton/Equip"));
        game.Click("Weapon1/BuyButton");
        Assert.True(game.IsActive("Weapon1/Equipped"));
        Assert.Equal("EQUIP", game.Text("Weapon0/BuyButton/Equip"));
        Assert.Equal("weapon1", hero.skinName);

        // The equipped weapon levels up for 60 pieces.
        game.Click("UIWeaponBox/CloseButton");
        game.Click("WeaponLevelup/LevelupButton");
        Assert.Equal("Raging Phoenix Lv.2", game.Text("WeaponLevelup/Name"));
        Assert.Equal("100", game.Text("WeaponLevelup/Pieces"));
    }

    [Fact]
    public void Job13_ShopTabsDiamondGoodsPacksAndVideos()
    {
        using var game = new TestGame();
        User user = User.Instance;
        game.Click("CoinButton");
        Assert.Equal("GET MORE COINS", game.Text("CoinTabPanel/Title"));
        // 500 coins for 10 diamonds, then 5 hearts for 10 diamonds.
        game.Click("CoinTabPanel/Content/ShopItemCoinNormal(Clone)/BuyButton");
        // 300 starting coins plus 500 makes 800, and the 20 starting diamonds drop to 10.
        Assert.Equal(800UL, user.Coin);
        game.Click("MaterialTab");
        game.Click("ShopItemHeartNormal(Clone)/BuyButton");
        // 5 full lives plus the 5 bought hearts makes 10, so lives may go above the regenerating
        // full count; this spends the last 10 diamonds.
        Assert.Equal(10, user.CurrentLife);
        Assert.Equal("0", game.Text("TopBar/DiamondButton/Diamond"));

        // 30 pieces for 20 diamonds: too few, so the diamond tab opens.
        game.Click("ShopItemPieceNormal(Clone)/BuyButton");
        Assert.Equal("GET MORE DIAMONDS", game.Text("DiamondTabPanel/Title"));
        // Opening the diamond tab hides the material tab, so its title is no longer found.
        Assert.Null(game.Text("MaterialTabPanel/Title"));
        // The failed purchase leaves the pieces as they were.
        Assert.Equal(20UL, user.WeaponPieces);

        // The first pack (3300 diamonds): unpaid it gives nothing; paid it gives its diamonds.
        game.Click("ShopItemDiamondNormal(Clone)/BuyButton");
        game.Wait(0.1f);
        // The first click only starts a purchase, and without payment no diamonds arrive.
        Assert.Equal(0, user.Diamond);
        ClickAndPay(game, "ShopItemDiamondNormal(Clone)/BuyButton");
        Assert.Equal(3300, user.Diamond);

        // A video gives 5 pieces.
        game.Click("MaterialTab");
        game.Click("ShopItemPieceVideo(Clone)/VideoButton");
        game.Wait(0.1f);
        // The 20 pieces plus the video's 5.
        Assert.Equal(25UL, user.WeaponPieces);
    }

    [Fact]
    public void Job14_FreeCoinsVideoThenCooldown()
    {
        using var game = new TestGame();
        game.Click("SettingButton");
        Assert.Equal("PLAY", game.Text("FreeCoinsButton/Countdown"));
        // A video closed before its reward (the SDK, started afresh, sends no reward event) pays
        // nothing, and the next one plays.
        GameObject ads = SingleObject.Get<MTAdManager>().gameObject;
        Assert.True(Program.Click("FreeCoinsButton"));
        // Starting the ad SDK afresh here means the hidden-video event arrives with no reward
        // before it.
        AppLovin.InitializeSdk();
        ads.SendMessage("onAppLovinEventReceived", "HIDDENREWARDED");
        game.Wait(0.1f);
        Assert.Equal(300UL, User.Instance.Coin);
        // The reward event pays at once, its amount read with a dot decimal where the locale
        // writes a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A culture that writes decimals with a comma makes parsing of the event's "0.5" depend on
        // the culture, unless the code reads it invariantly.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            Assert.True(Program.Click("FreeCoinsButton"));
            ads.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|0.5|coins");
            // The coins are checked before any wait, which proves the reward is paid inside the
            // event handler itself.
            Assert.Equal(350UL, User.Instance.Coin);
        }
        finally
        {
            // The culture is restored in finally so a failing assertion does not leak fr-FR into
            // other tests.
            CultureInfo.CurrentCulture = culture;
        }
        game.Wait(0.1f);
        Assert.False(game.IsActive("UIPromptBox"));
        // 50 coins at hero level 1, then 5 minutes to wait.
        Assert.Equal("+ 50 Coin", game.Text("UIAwardBox/Desc"));
        Assert.Equal(350UL, User.Instance.Coin);
        Assert.Equal("Free coins in", game.Text("FreeCoinsButton/Waiting"));
        // The countdown may already have ticked a few seconds, so 04:5x is accepted as well as
        // 05:00.
        Assert.Matches("^(05:00|04:5[0-9])$", game.Text("FreeCoinsButton/Countdown"));
        game.Click("FreeCoinsButton");
        game.Wait(0.1f);
        // During the cooldown a click pays nothing.
        Assert.Equal(350UL, User.Instance.Coin);
    }

    [Fact]
    public void Job15_DailyDiamondPassThenOneClaimADay()
    {
        using var game = new TestGame();
        game.Click("SettingButton");
        // The daily claim is judged by server time, so the test waits for a valid server time
        // before doing anything.
        Assert.True(game.WaitUntil(() => ServerTime.Instance.Valueable, 5), "no answer from the time server");
        Assert.EndsWith("once, get 50 diamonds every day", game.Text("DailyDiamondButton/Desc"));

        // Unpaid, the pass stays closed; paid, the claim opens.
        game.Click("DailyDiamondButton");
        game.Wait(0.1f);
        Assert.EndsWith("once, get 50 diamonds every day", game.Text("DailyDiamondButton/Desc"));
        ClickAndPay(game, "DailyDiamondButton");
        Assert.Equal("Claim your free diamonds!", game.Text("DailyDiamondButton/Desc"));

        game.Click("DailyDiamondButton");
        // The 20 starting diamonds plus the day's 50.
        Assert.Equal(70, User.Instance.Diamond);
        // The wait lets the button's text refresh to the countdown.
        game.Wait(1.1f);
        string desc = game.Text("DailyDiamondButton/Desc");
        Assert.StartsWith("Next diamonds in ", desc);
        // The countdown runs to the next midnight of server time.
        DateTime now = ServerTime.Instance.GetServerTime();
        TimeSpan left = TimeSpan.Parse(desc.Substring("Next diamonds in ".Length));
        // Adding the shown time left to now should land on the next server-time midnight; ±3 s
        // allows for the time between reading the clock and rendering the text.
        Assert.InRange((now + left - now.Date.AddDays(1)).TotalSeconds, -3, 3);
        game.Click("DailyDiamondButton");
        // A second claim on the same day adds nothing.
        Assert.Equal(70, User.Instance.Diamond);
    }

    [Fact]
    public void Job16_LivesRegenerateWithCountdownUntilFull()
    {
        using var game = new TestGame();
        User user = User.Instance;
        Assert.Equal("FULL", game.Text("TopBar/LifeRegen"));
        // Spending 2 of the 5 lives starts the regeneration timer.
        user.CostHeart(2);
        game.Wait(0.1f);
        Assert.Equal("3", game.Text("TopBar/CurrentLifeButton/CurrentLife"));
        // One life takes 600 s, so the countdown shows 10:00, or 09:5x once it has ticked.
        Assert.Matches("^(10:00|09:5[0-9])$", game.Text("TopBar/LifeRegen"));

        // 700 s later (one life is 600 s): one life more, 100 s into the next.
        user.LastLifeUpdatedTime = DateTime.UtcNow.AddSeconds(-700);
        game.Wait(1.1f);
        Assert.Equal("4", game.Text("TopBar/CurrentLifeButton/CurrentLife"));
        // 700 s is one life plus 100 s, so 500 s (08:20) remain; 08:1x allows for the seconds of
        // waiting.
        Assert.Matches("^08:(20|1[0-9])$", game.Text("TopBar/LifeRegen"));
        // 1300 s is two lives' worth, which from 4 would pass 5; the count stops at 5 and the
        // timer shows FULL instead of a countdown.
        user.LastLifeUpdatedTime = DateTime.UtcNow.AddSeconds(-1300);
        game.Wait(1.1f);
        Assert.Equal("5", game.Text("TopBar/CurrentLifeButton/CurrentLife"));
        Assert.Equal("FULL", game.Text("TopBar/LifeRegen"));
    }

    [Fact]
    public void Job17_SoundAndMusicSwitchesKeptInProfile()
    {
        using var game = new TestGame();
        game.Click("SettingButton");
        game.Click("OptionsButton");
        Assert.Equal("Sound ON", game.Text("SfxButton/Label"));
        Assert.Equal("Music ON", game.Text("BgmButton/Label"));
        game.Click("SfxButton");
        game.Click("BgmButton");
        Assert.Equal("Sound OFF", game.Text("SfxButton/Label"));
        Assert.Equal("Music OFF", game.Text("BgmButton/Label"));
        // Quitting saves the profile that the second game, started on the same Home, reads back.
        game.Quit();

        using var again = new TestGame(game.Home);
        // The switch is checked both in the loaded profile and on the options screen's labels.
        Assert.False(User.Instance.Sfx);
        again.Click("SettingButton");
        again.Click("OptionsButton");
        Assert.Equal("Sound OFF", again.Text("SfxButton/Label"));
        Assert.Equal("Music OFF", again.Text("BgmButton/Label"));
    }

    [Fact]
    public void Job18_ProfileSavedAndRestoredWithLoginLogoutAndOnlineTime()
    {
        using var game = new TestGame();
        User.Instance.AddGoodsSimply(SystemItemType.Coin, 1000);
        User.Instance.IncWeaponLevel(3);
        // Sleeping just over a second makes the online-time counters at least 1, which the [1-9]
        // fields of the pattern need.
        Thread.Sleep(1100);
        game.Quit();
        // The session's and today's online seconds.
        Assert.Matches(@"MTTracker\tbackground\t[^\n]*\t20,1300,20,5\t[0-9.]+\t[1-9]\t[1-9]\r?\n", game.Log);

        using var again = new TestGame(game.Home);
        // A restart on an existing Home must not log a new install.
        Assert.DoesNotContain("MTTracker\tinstall", again.Log);
        // 300 starting coins plus the 1000 added before quitting; the weapon bought by
        // IncWeaponLevel(3) is also restored as the current weapon.
        Assert.Equal("1300", again.Text("TopBar/CoinButton/Coin"));
        Assert.Equal(3, User.Instance.CurrWeaponType);
        Assert.Equal(1, User.Instance.GetWeaponLevel(3));
        // Into the background and back: logout, then login again.
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Contains("MTTracker\tbackground\t", again.Log);
        // Splitting on the marker gives one more piece than it has matches, so 2 means a login at
        // start and a second one after the resume.
        Assert.Equal(2, again.Log.Split("MTTracker\tlogin\t").Length - 1);
    }

    [Fact]
    public void Job19_TrackerAndFacebookEvents()
    {
        using var game = new TestGame();
        Assert.Contains("MTTracker\tinstall\t", game.Log);
        Assert.Matches(@"MTTracker\tlogin\t[^\n]*\tlevel=101\t20,300,20,5\t", game.Log);
        Assert.Contains("FB\tActivateApp", game.Log);
        Assert.Matches(@"MTTracker\tenterMap\t[^\n]*\t0\r?\n", game.Log);

        game.Click("SettingButton");
        game.Click("UpgradeButton");
        game.Click("TowerLevelup/LevelupButton");
        Assert.Matches(@"MTTracker\tUpgrade\t[^\n]*\t1\t1\t1\t2\r?\n", game.Log);
        // Among the fields are the tower's 80-coin cost, the same as in Job10.
        Assert.Matches(@"MTTracker\tusegoods\t[^\n]*\t0\t80\t300\.220\r?\n", game.Log);
        Assert.Matches(@"MTTracker\tbuyWhithToken\t[^\n]*\tLevelUpTower\t1\t80\.220\tTeamLevelUP\t", game.Log);

        game.Click("DiamondButton");
        ClickAndPay(game, "ShopItemDiamondNormal(Clone)/BuyButton");
        // The 20 starting diamonds plus the 3300 of the first pack make 3320.
        Assert.Matches(@"MTTracker\tgotgoods\t[^\n]*\t2\t3300\t3320\t1\r?\n", game.Log);
        Assert.Matches(@"MTTracker\tpay\t[^\n]*\tdiamond_pack_5\t3320\t[0-9]+\.[A-Z]*\tUITop\r?\n", game.Log);
        Assert.Matches(@"FB\tLogPurchase\t[0-9.]+\t", game.Log);

        game.Quit();
        Assert.Contains("MTTracker\tbackground\t", game.Log);
    }

    [Fact]
    public void Job20_CheatPanelNeverReachable()
    {
        using var game = new TestGame();
        game.Wait(1);
        // The cheat check runs at startup for the current user and refuses it.
        Assert.Matches(@"MTCheat\tcheck user=\w+ authorized=False", game.Log);
        Assert.False(game.IsActive("CheatButton"));
        Assert.False(game.IsActive("CheatBox"));
        string[] cheats = { "CheatButton", "AddCoinButton", "AddDiamondButton", "AddHeartButton", "AddPieceButton",
            "ShowBattleCDButton", "ResetDataButton", "UseCheatServerTimeButton", "UseNormalServerTimeButton" };
        foreach (string name in cheats)
        {
            // Each cheat control must be absent or inactive, so none of the clicks succeeds; the
            // name is passed as the failure message.
            Assert.False(Program.Click(name), name);
        }
        // Eight taps where the cheat button would be: a code (a click effect at each) that MTCheat's check refuses.
        for (int i = 0; i < 8; i++)
        {
            // Each tap at the same screen point enters the digit 2, giving 22222222 after eight
            // taps.
            game.Run("tap 60 60");
        }
        Assert.Matches(@"OnCoded pos = \(-?\d+\.\d, -?\d+\.\d, -?\d+\.\d\),code = 2", game.Log);
        Assert.Matches(@"code entered: 22222222\s+MTCheat\tcheck user=\w+ authorized=False", game.Log);
        // Without its view, a tap shows no click effect; the code is still read.
        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<UICheatView>());
        game.Wait(0.1f);
        // The log is split on the marker before and after one more tap, so equal counts mean that
        // tap added no OnCoded entry.
        int effects = game.Log.Split("OnCoded").Length;
        game.Run("tap 60 60");
        Assert.Equal(effects, game.Log.Split("OnCoded").Length);
        Assert.False(game.IsActive("CheatButton"));
        Assert.False(game.IsActive("CheatBox"));
        // The coins and diamonds are still at the starting 300 and 20, so no cheat paid anything.
        Assert.Equal(300UL, User.Instance.Coin);
        Assert.Equal(20, User.Instance.Diamond);
    }

    [Fact]
    public void Job21_TextsByKeyFromTheSheet()
    {
        using var game = new TestGame();
        // gate.name.1 and gate.name.2 of the 文本 sheet.
        Assert.Equal("Green Meadow", game.Text("UIEnter/GateName"));
        game.Click("UIEnter/NextButton");
        Assert.Equal("Dark Forest", game.Text("UIEnter/GateName"));
        // A key missing from the sheet comes back wrapped in question marks with the language
        // prefix, rather than as an empty text or an exception.
        Assert.Equal("?en.gate.name.4?", LangConfig.Instance.Get("gate.name.4"));
        // A fixed caption, common.locked, by its UIBindingLang.
        Assert.Equal("common.locked", GameObject.Find("UIEnter/LockButton/Text").GetComponent<UIBindingLang>().key);
        Assert.Equal("Locked", game.Text("UIEnter/LockButton/Text"));
        // A sheet read before its object wakes finds the texts too.
        GameObject asleep = new GameObject("Texts");
        // The object is made inactive before AddComponent, so its Awake does not run before Get is
        // called.
        asleep.SetActive(false);
        LangConfig early = asleep.AddComponent<LangConfig>();
        // Only the loaded items are shared, so Get has to find the text from these items alone,
        // without any setup done on wake.
        early.items = LangConfig.Instance.items;
        Assert.Equal("Green Meadow", early.Get("gate.name.1"));
    }

    [Fact]
    public void Job23_GoogleAuthAsksForRefreshToken()
    {
        using var game = new TestGame();
        // Run with no arguments, it only logs the sign-in page; the asserted address asks for
        // offline access, which is how OAuth returns a refresh token.
        GoogleAuth.Main(new string[0]);
        Assert.Contains("GDocAccessGrant\tsign-in page for client YOUR_CLIENT_ID.apps.googleusercontent.com: "
            + "https://accounts.google.com/o/oauth2/auth?response_type=code&access_type=offline"
            + "&client_id=YOUR_CLIENT_ID.apps.googleusercontent.com&redirect_uri=urn%3Aietf%3Awg%3Aoauth%3A2.0%3Aoob"
            + "&scope=https%3A%2F%2Fspreadsheets.google.com%2Ffeeds%20https%3A%2F%2Fdocs.google.com%2Ffeeds", game.Log);
    }

    [Fact]
    public void Job25_ShareThroughFacebookAndRateInStore()
    {
        using var game = new TestGame();
        game.Click("SettingButton");
        game.Click("UIMultiFunc/ShareButton");
        Assert.Contains("FB\tShareLink\thttps://play.google.com/store/apps/details?id=com.DefaultCompany.Game\tGame\t", game.Log);
        // In the test run the share dialog ends as cancelled, and the test requires that this is
        // logged rather than treated as an error.
        Assert.Contains("Share\tcancelled", game.Log);
        game.Click("RateButton");
        // Rating opens the store's details page for the app's id by its market scheme.
        Assert.Contains("Application.OpenURL market://details?id=com.DefaultCompany.Game", game.Log);
    }
}
