/*
 * Holds the player's saved state in one lazily created instance: progress, currencies, lives,
 * upgrade levels, weapons, skills, relics, timers and sound settings. The private constructor
 * fills most fields from SaveLoad.Load() through LoadData, and SaveData packs the same fields back
 * into a UserData. Many mutators follow one pattern: report the change to Tracker, store the
 * value, notify the UI through UIData.OnPropChange and set Dirty. Rewards enter through
 * GetAwardsWithCheckNoticeBox, which routes each item to its private Add method. The Tick methods
 * recompute life regeneration and the daily diamond status from elapsed time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class User
{
    #region User Instance

    private static User instance_ = null;
    /// <summary>
    /// The instance is created on first access, and its constructor runs LoadData, so the first
    /// read of Instance loads saved data.
    /// </summary>
    public static User Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new User();
            }
            return instance_;
        }
    }

    private User()
    {
        LoadData(SaveLoad.Load());
    }

    /// <summary>
    /// Most mutators set this to true, and nothing in this class clears it.
    /// </summary>
    private bool _dirty = false;
    public bool Dirty
    {
        get { return _dirty; }
        set { _dirty = value; }
    }

    #endregion

    #region Stage

    private int _level = 1;
    public int Level
    {
        get { return _level; }
        private set
        {
            _level = value;
            // The UI is notified of the level as the maximum passed level; Stage's setter sends no
            // notification.
            UIData.OnPropChange(UIDataProp.MaxLevelPassed, _level);
            Dirty = true;
        }
    }

    private int _maxStagePassed = 1;
    public int Stage
    {
        get
        {
            return _maxStagePassed;
        }
        private set
        {
            _maxStagePassed = value;
            Dirty = true;
        }
    }

    public void SaveGameProgress(int level, int stage)
    {
        Level = level;
        Stage = stage;
    }

    #endregion

    #region Coin

    private ulong _coin = 100;
    public ulong Coin
    {
        get { return _coin; }
    }

    private void AddCoin(ulong num, GotGoodsSourceVia src)
    {
        // The tracker receives the total after the gain, before UpdateCoin stores it.
        ulong newCoin = _coin + num;
        Tracker.Instance.TrackGotGoods(SystemItemType.Coin, num, newCoin, src);
        UpdateCoin(newCoin);
    }

    /// <summary>
    /// Adds straight to the balance and notifies the UI. Unlike the Add methods, it records nothing
    /// with Tracker and leaves Dirty unchanged. Types other than these three are ignored.
    /// </summary>
    public void AddGoodsSimply(SystemItemType type, ulong num)
    {
        switch (type)
        {
            case SystemItemType.Coin:
                _coin += num;
                UIData.OnPropChange(UIDataProp.Coin, _coin);
                break;
            case SystemItemType.Diamond:
                _diamond += (int)num;
                UIData.OnPropChange(UIDataProp.Diamond, _diamond);
                break;
            case SystemItemType.WeaponPiece:
                _weaponPieces += num;
                UIData.OnPropChange(UIDataProp.WeaponPieces, _weaponPieces);
                break;
            default:
                break;
        }
    }

    public void CostCoin(ulong num, SystemItem item, OtherCostSourceVia via)
    {
        Tracker tracker = Tracker.Instance;
        // A cost above the balance empties it; the unsigned subtraction would wrap.
        ulong newCoin = num > _coin ? 0 : _coin - num;
        // Both tracker calls receive the balance from before the cost.
        tracker.TrackUseGoods(SystemItemType.Coin, _coin, num);
        tracker.TrackOtherCost(item, _coin, newCoin, via);
        UpdateCoin(newCoin);
    }

    private void UpdateCoin(ulong value)
    {
        _coin = value;
        if (_coin < 0)
        {
            _coin = 0;
        }
        UIData.OnPropChange(UIDataProp.Coin, _coin);
        Dirty = true;
    }

    #endregion

    #region Diamond

    private int _diamond = 50;
    public int Diamond
    {
        get { return _diamond; }
    }

    private void AddDiamond(int num, GotGoodsSourceVia src)
    {
        // Zero or negative amounts are ignored.
        if (num > 0)
        {
            int newDiamond = _diamond + num;
            Tracker.Instance.TrackGotGoods(SystemItemType.Diamond, (ulong)num, (ulong)newDiamond, src);
            UpdateDiamond(newDiamond);
        }
    }

    public void CostDiamond(int num, SystemItem item, CostDiamondSourceVia via)
    {
        // A null item becomes an empty list, so the cost is still charged and tracked.
        List<SystemItem> items = new List<SystemItem>();
        if (item != null)
        {
            items.Add(item);
        }
        CostDiamond(num, items, via);
    }

    public void CostDiamond(int num, List<SystemItem> items, CostDiamondSourceVia via)
    {
        if (num > 0)
        {
            Tracker tracker = Tracker.Instance;
            // This value can go below zero; UpdateDiamond then stores 0. Costing 50 from 30 leaves
            // 0, while the tracker is given -20.
            int newDiamond = _diamond - num;
            tracker.TrackUseGoods(SystemItemType.Diamond, (ulong)_diamond, (ulong)num);
            tracker.TrackUseDiamond(items, _diamond, newDiamond, via);
            UpdateDiamond(newDiamond);
        }
    }

    private void UpdateDiamond(int value)
    {
        _diamond = value;
        if (_diamond < 0)
        {
            _diamond = 0;
        }
        UIData.OnPropChange(UIDataProp.Diamond, _diamond);
        Dirty = true;
    }
    #endregion

    #region Level

    private int _heroLevel = 1;
    public int HeroLevel
    {
        get { return _heroLevel; }
        set
        {
            // The tracker needs the old level, so it runs before the field is overwritten. The
            // field is set before CheckAndUnlockSkills, which reads HeroLevel to decide unlocks.
            Tracker.Instance.TrackUpgrade(1, 0, _heroLevel, value);
            _heroLevel = value;

            CheckAndUnlockSkills();

            UIData.OnPropChange(UIDataProp.HeroLevel, _heroLevel);
            Dirty = true;
        }
    }

    private int _towerLevel = 1;
    public int TowerLevel
    {
        get { return _towerLevel; }
        set
        {
            // Same pattern as HeroLevel, without skill unlocking; only the second TrackUpgrade
            // argument differs.
            Tracker.Instance.TrackUpgrade(1, 1, _towerLevel, value);
            _towerLevel = value;
            UIData.OnPropChange(UIDataProp.TowerLevel, _towerLevel);
            Dirty = true;
        }
    }

    private int _fairyLevel = 1;
    public int FairyLevel
    {
        get { return _fairyLevel; }
        set
        {
            Tracker.Instance.TrackUpgrade(1, 2, _fairyLevel, value);
            _fairyLevel = value;
            UIData.OnPropChange(UIDataProp.FairyLevel, _fairyLevel);
            Dirty = true;
        }
    }

    #endregion

    #region HP

    private int _currentLife = 10;
    public int CurrentLife
    {
        get { return _currentLife; }
        private set
        {
            Debug.Log(string.Format("heart from {0} to {1}", _currentLife, value));
            // Only the upper end is capped, so awards or regen that would pass 99 stop at 99.
            if (value > 99)
            {
                value = 99;
            }
            _currentLife = value;
            UIData.OnPropChange(UIDataProp.CurrentLife, _currentLife);
            Dirty = true;
        }
    }

    /// <summary>
    /// Field initializers run before the constructor body, so this field and regenTime are set by
    /// the time LoadData runs.
    /// </summary>
    private int autoRegenMaxLife = Config.Get<GlobalConfig>().lives;

    private DateTime _lastLifeUpdatedTime = DateTime.MinValue;
    public DateTime LastLifeUpdatedTime
    {
        get { return _lastLifeUpdatedTime; }
        set { _lastLifeUpdatedTime = value; }
    }

    private void AddHeart(int num, GotGoodsSourceVia src)
    {
        int newHeart = CurrentLife + num;
        Tracker.Instance.TrackGotGoods(SystemItemType.Heart, (ulong)num, (ulong)newHeart, src);
        CurrentLife = newHeart;
    }

    public void CostHeart(int num = 1)
    {
        int newHeart = CurrentLife - num;
        // The regen clock starts only when a cost takes life from at or above the cap to below it.
        // With a cap of 5, going from 5 to 4 stamps the current time, while going from 3 to 2
        // keeps the running timer.
        if (CurrentLife >= autoRegenMaxLife)
        {
            if (newHeart < autoRegenMaxLife)
            {
                LastLifeUpdatedTime = DateTime.UtcNow;
            }
        }
        Tracker.Instance.TrackUseGoods(SystemItemType.Heart, (ulong)_currentLife, (ulong)num);
        CurrentLife = newHeart;
    }

    /// <summary>
    /// Holds the seconds per regenerated life, read once from config.
    /// </summary>
    private double regenTime = Config.Get<GlobalConfig>().lifeRegenSeconds;

    /// <summary>
    /// metric:: seconds
    /// </summary>
    private double _lastLogoutTime = 0;
    public double LastLogoutTime
    {
        get { return _lastLogoutTime; }
    }

    /// <summary>
    /// metric:: seconds
    /// </summary>
    private double _lastLoginTime = 0;
    public double LastLoginTime
    {
        get { return _lastLoginTime; }
    }

    /// <summary>
    /// metric:: seconds
    /// </summary>
    private double _todayOnlineTime = 0;
    public double TodayOnlineTime
    {
        get { return _todayOnlineTime; }
    }

    public double SecondsPassedSinceLifeUpdated
    {
        // With the default DateTime.MinValue this is very large, so LifeRegenTick treats a
        // never-set timer as overdue.
        get { return (DateTime.UtcNow.Subtract(LastLifeUpdatedTime)).TotalSeconds; }
    }

    public string GetLifeRegenCountDown()
    {
        var residualCountdown = regenTime - SecondsPassedSinceLifeUpdated;
        // Only minutes and seconds are formatted, so hours drop out. 1800 s of regen with 75 s
        // elapsed shows 28:45, and a residual of 3700 s shows 01:40.
        var timeSpan = TimeSpan.FromSeconds(residualCountdown);
        return string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
    }

    private double _lastFreeCoinsTime = 0;

    public double LastFreeCoinsTime
    {
        get { return _lastFreeCoinsTime; }
    }

    public int FreeCoinsCountdown
    {
        get
        {
            GlobalConfig config = Config.Get<GlobalConfig>();
            double now = Helper.GetUTCTimestamp();
            double passedSeconds = now - _lastFreeCoinsTime;
            // Elapsed seconds are truncated before subtracting, and the result never goes below 0.
            // With 300 s configured and 120.7 s passed, the result is 180.
            return Mathf.Max(config.adsRegenSeconds - (int)passedSeconds, 0);
        }
    }

    public void ResetFreeCoinsCountdown()
    {
        _lastFreeCoinsTime = Helper.GetUTCTimestamp();
        Dirty = true;
    }

    public void LifeRegenTick()
    {
        // Nothing happens until lives are below the cap and more than one full regen period has
        // passed.
        if ((CurrentLife < autoRegenMaxLife) && (SecondsPassedSinceLifeUpdated) > regenTime)
        {
            // Grants the whole periods elapsed, at most the missing lives, and moves the timestamp
            // back by the leftover so partial progress carries over. With 600 s per life, 1500 s
            // elapsed and 2 of 5 lives, 2.5 periods give 2 lives and the timer is set to 300 s
            // ago.
            double passed = SecondsPassedSinceLifeUpdated / regenTime;
            int diff = autoRegenMaxLife - CurrentLife;
            int regenLives = passed > diff ? diff : (int)passed;
            double left = SecondsPassedSinceLifeUpdated % regenTime;
            LastLifeUpdatedTime = DateTime.UtcNow.Subtract(TimeSpan.FromSeconds(left));

            // Regen is not among the sources that open the award box, so this grants without one.
            GetAwardsWithCheckNoticeBox(new SystemItem(SystemItemType.Heart, (ulong)regenLives), GotGoodsSourceVia.Regen);

        }
    }

    #endregion

    #region Login & Logout

    public void OnUserLogin()
    {
        _lastLoginTime = Helper.GetUTCTimestamp();

        // Today's online time is cleared when the last logout falls before the start of today, as
        // DateTime.Today gives it.
        if (System.DateTime.Today.CompareTo(Helper.FromUTCTimestamp(_lastLogoutTime)) > 0)
            _todayOnlineTime = 0;

        Tracker.Instance.TrackLogin();
    }

    public void OnUserLogout()
    {
        var logoutTime = Helper.GetUTCTimestamp();
        var sessionTime = logoutTime - _lastLoginTime;

        // A session that began before today counts only the part since today's start. Login at
        // 23:50 and logout at 00:20 set today's time to 1200 seconds rather than adding 1800.
        if (System.DateTime.Today.CompareTo(Helper.FromUTCTimestamp(_lastLoginTime)) > 0)
            _todayOnlineTime = logoutTime - Helper.GetUTCTimestamp(System.DateTime.Today);
        else
        {
            _todayOnlineTime += sessionTime;
        }

        _lastLogoutTime = logoutTime;

        Tracker.Instance.TrackBackground(sessionTime, _todayOnlineTime);
    }
    #endregion

    #region 每日赠钻
    private bool _isOpenGotDailyDiamondAward = false;
    public bool IsOpenGotDailyDiamondAward
    {
        // The setter is write-only and recomputes the status at once, so the UI sees the change.
        set
        {
            _isOpenGotDailyDiamondAward = value;
            Dirty = true;
            UpdateStatus();
        }
    }

    private bool _canGotDailyDiamondAward = false;
    private string _dailyDiamondCountDown = null;
    public void GotDailyDiamondAward()
    {
        _canGotDailyDiamondAward = false;
        // The server time stored here is what UpdateStatus and the countdown measure the next
        // claim from.
        _lastGotDailyDiamondAwardTime = ServerTime.Instance.GetServerTime();
        Dirty = true;
        // DailyAward is one of the sources that shows the award box for a single item.
        GetAwardsWithCheckNoticeBox(new SystemItem(
            SystemItemType.Diamond,
            (ulong)Config.Get<GlobalConfig>().dailyDiamondAwardValue),
            GotGoodsSourceVia.DailyAward
        );
        UpdateStatus();
    }

    public string GetDailyDiamondCountDown()
    {
        return _dailyDiamondCountDown;
    }

    private DateTime _lastGotDailyDiamondAwardTime = DateTime.MinValue;
    private DailyDiamondStatus _status;
    public DailyDiamondStatus GetDailyDiamondStatus()
    {
        return _status;
    }

    public void DailyDiamondAwardTick()
    {
        UpdateStatus();

        if (_status == DailyDiamondStatus.Wait)
        {
            LangConfig lang = Config.Get<LangConfig>();
            if (ServerTime.Instance.Valueable)
            {
                // Counts down to Helper.Get00TimeOfTime of the day after the last claim, minus
                // current server time, without milliseconds. The text is rebuilt on every tick
                // while waiting.
                _dailyDiamondCountDown = string.Format(
                    lang.Get("common.wait.countdown"),
                    Helper.GetIgnoreMillisecondsTimeSpan((Helper.Get00TimeOfTime(_lastGotDailyDiamondAwardTime.AddDays(1))).Subtract(ServerTime.Instance.GetServerTime())).ToString()
                );
            }
            else
            {
                _dailyDiamondCountDown = lang.Get("common.connect.failed");
            }
            // Passes false on countdown refreshes, while SetStatus passes true on status changes.
            UIData.OnPropChange(UIDataProp.DailyDiamond, false);
        }
    }

    private void SetStatus(DailyDiamondStatus status, bool check = true)
    {
        // The notification is skipped when the status is unchanged, unless check is false.
        if (check && status == _status)
            return;
        _status = status;
        UIData.OnPropChange(UIDataProp.DailyDiamond, true);
    }

    private void UpdateStatus()
    {
        // The status is Buy while the award is not open; otherwise it is Get or Wait.
        DailyDiamondStatus status = DailyDiamondStatus.Buy;
        if (_isOpenGotDailyDiamondAward)
        {
            // && binds tighter than ||, so the flag alone is enough. Otherwise server time must be
            // available and at least one day must have passed since Helper.Get00TimeOfTime of the
            // last claim. Without server time and with the flag false, the status is Wait.
            if (_canGotDailyDiamondAward ||
                ServerTime.Instance.Valueable
                && (ServerTime.Instance.GetServerTime().Subtract(Helper.Get00TimeOfTime(_lastGotDailyDiamondAwardTime))).TotalDays >= 1
            )
            {
                status = DailyDiamondStatus.Get;
            }
            else
            {
                status = DailyDiamondStatus.Wait;
            }
        }
        SetStatus(status);
    }
    #endregion

    #region Relics
    private List<string> _havingRelicsKey = new List<string>();
    public bool HavingRelicsKey(string key)
    {
        // string.Equals compares ordinally, so keys that differ only in case count as different.
        return _havingRelicsKey.Exists(x => x.Equals(key));
    }

    public bool AddRelics(string key)
    {
        // A key already held returns false and changes nothing.
        if (HavingRelicsKey(key))
            return false;

        _havingRelicsKey.Add(key);
        Dirty = true;
        return true;
    }

    #endregion

    #region Weapon
    private int _currWeaponType = -1;
    public int CurrWeaponType
    {
        set
        {
            _currWeaponType = value;
            UIData.OnPropChange(UIDataProp.CurrentWeaponType, _currWeaponType);
        }
        get { return _currWeaponType; }
    }

    private Dictionary<int, int> _weaponTypeLevels = new Dictionary<int, int>();

    public int GetWeaponLevel(int type)
    {
        int level = 0;
        if (_weaponTypeLevels.ContainsKey(type))
        {
            // Mathf.Max with 0 makes stored negative levels read as 0, as missing types do.
            level = Mathf.Max(level, _weaponTypeLevels[type]);
        }
        return level;
    }

    public void IncWeaponLevel(int type)
    {
        int oldLevel = 0;
        if (_weaponTypeLevels.ContainsKey(type))
        {
            oldLevel = _weaponTypeLevels[type];
            _weaponTypeLevels[type]++;
        }
        else
        {
            _weaponTypeLevels.Add(type, 1);
            // When the dictionary was empty before this add, the new type becomes the current
            // weapon.
            if (_weaponTypeLevels.Count == 1)
            {
                CurrWeaponType = type;
            }
        }

        // New types report an old level of 0.
        Tracker.Instance.TrackUpgrade(2, type, oldLevel, _weaponTypeLevels[type]);
        Dirty = true;
    }
    #endregion

    #region HeroSkill
    private Dictionary<HeroSkillType, int> _heroSkills = new Dictionary<HeroSkillType, int>();

    public int GetHeroSkillLevel(HeroSkillType type)
    {
        if (_heroSkills.ContainsKey(type))
        {
            return _heroSkills[type];
        }
        return 0;
    }

    public void IncHeroSkillLevel(HeroSkillType type)
    {
        int oldLv = 0;
        if (_heroSkills.ContainsKey(type))
        {
            oldLv = _heroSkills[type];
            _heroSkills[type]++;
        }
        else
        {
            _heroSkills[type] = 1;
        }

        Tracker.Instance.TrackUpgrade(3, (int)type, oldLv, _heroSkills[type]);
        UIData.OnPropChange(UIDataProp.HeroSkillLevel, 0);
        Dirty = true;
    }

    private void CheckAndUnlockSkills()
    {
        SkillConfig skillConfig = Config.Get<SkillConfig>();
        // Visits each value from Enrage up to, but not including, Count; types without skill
        // config are skipped.
        for (HeroSkillType i = HeroSkillType.Enrage; i < HeroSkillType.Count; ++i)
        {
            HeroSkillInfo info = skillConfig.GetHeroSkillInfo(i);
            if (info == null)
                continue;

            if (HeroLevel >= info.limitHerolevel)
            {
                // Only level-0 skills are raised, to 1, so repeated calls never upgrade skills
                // already held.
                if (GetHeroSkillLevel(i) == 0)
                {
                    IncHeroSkillLevel(i);
                }
            }
        }
    }
    #endregion

    #region weapon pieces
    private ulong _weaponPieces = 147284327;

    public ulong WeaponPieces
    {
        get { return _weaponPieces; }
    }

    private void AddWeaponPieces(ulong num, GotGoodsSourceVia src)
    {
        ulong newWeaponPieces = _weaponPieces + num;
        Tracker.Instance.TrackGotGoods(SystemItemType.WeaponPiece, num, newWeaponPieces, src);
        UpdateWeaponPieces(newWeaponPieces);
    }

    public void CostWeaponPieces(ulong num, SystemItem item, OtherCostSourceVia via)
    {
        Tracker tracker = Tracker.Instance;
        // Clamped to 0 as in CostCoin.
        ulong newWeaponPieces = num > _weaponPieces ? 0 : _weaponPieces - num;
        tracker.TrackUseGoods(SystemItemType.WeaponPiece, _weaponPieces, num);
        tracker.TrackOtherCost(item, _weaponPieces, newWeaponPieces, via);
        UpdateWeaponPieces(newWeaponPieces);
    }

    private void UpdateWeaponPieces(ulong value)
    {
        _weaponPieces = value;
        if (_weaponPieces < 0)
        {
            _weaponPieces = 0;
        }
        UIData.OnPropChange(UIDataProp.WeaponPieces, _weaponPieces);
        Dirty = true;
    }
    #endregion

    #region level pass record
    private Dictionary<int, int> _levelPassRecord = new Dictionary<int, int>();

    public int GetLevelPassedTimes(int level)
    {
        // Unknown levels log a warning and read as 0 passes.
        if (!_levelPassRecord.ContainsKey(level))
        {
            Debug.LogWarning("Get null level in levelPassRecord level:" + level);
            return 0;
        }
        return _levelPassRecord[level];
    }

    public void IncLevelPassRecord(int level)
    {
        if (_levelPassRecord.ContainsKey(level))
        {
            _levelPassRecord[level]++;
        }
        else
        {
            _levelPassRecord.Add(level, 1);
        }
        Dirty = true;
    }
    #endregion

    #region Auxiliary

    public bool GetAwardsWithCheckNoticeBox(List<SystemItem> awards, GotGoodsSourceVia src)
    {
        if (awards.Count == 1)
        {
            // Only these sources may open the award box, and only for a one-item list.
            bool need = (src == GotGoodsSourceVia.Alchemy
               || src == GotGoodsSourceVia.TreaureChest
               || src == GotGoodsSourceVia.DailyAward
               || src == GotGoodsSourceVia.Ads
               );
            // GetAwards is evaluated first so the item is granted whatever the source; with need
            // first, && would skip the grant for other sources. The box opens only if the item's
            // type was handled.
            need = GetAwards(awards, src) && need;
            if (need)
            {
                UIBox.Get<UIAwardBox>().Show(awards[0].type, awards[0].value);
                return true;
            }
        }
        else
        {
            // Lists with several items or none are granted without a box, and the method returns
            // false.
            GetAwards(awards, src);
        }

        return false;
    }

    public bool GetAwardsWithCheckNoticeBox(SystemItem item, GotGoodsSourceVia src)
    {
        if (item != null)
        {
            List<SystemItem> awards = new List<SystemItem>();
            awards.Add(item);
            return GetAwardsWithCheckNoticeBox(awards, src);
        }
        return false;
    }

    private bool GetAwards(List<SystemItem> awards, GotGoodsSourceVia src)
    {
        bool need = false;
        foreach (SystemItem item in awards)
        {
            // The call comes before || so every item is granted even after one returns true. The
            // result is true if any item's type was handled.
            need = GetAwards(item, src) || need;
        }
        return need;
    }

    private bool GetAwards(SystemItem item, GotGoodsSourceVia src)
    {
        // Unhandled types change nothing and return false, which keeps the award box closed.
        // Hearts pass through CurrentLife and its cap of 99.
        switch (item.type)
        {
            case SystemItemType.Coin:
                AddCoin(item.value, src);
                return true;
            case SystemItemType.Diamond:
                AddDiamond((int)item.value, src);
                return true;
            case SystemItemType.Heart:
                AddHeart((int)item.value, src);
                return true;
            case SystemItemType.WeaponPiece:
                AddWeaponPieces(item.value, src);
                return true;
            default:
                break;
        }

        return false;
    }
    #endregion

    #region sfx
    private bool _sfx = true;
    public bool Sfx
    {
        get { return _sfx; }
        set
        {
            _sfx = value;
            // Unlike Bgm, sound-effect changes send no UI notification.
            Dirty = true;
        }
    }

    private bool _bgm = true;
    public bool Bgm
    {
        get { return _bgm; }
        set
        {
            _bgm = value;
            UIData.OnPropChange(UIDataProp.Bgm, _bgm);
            Dirty = true;
        }
    }
    #endregion

    #region Save/ Load

    public UserData SaveData()
    {
        // Reads through instance_, the single object Instance creates. DateTime values become
        // timestamps, dictionaries become strings, and relic keys become one comma-joined string.
        var userData = new UserData
        {
            coins = instance_.Coin,
            diamonds = instance_.Diamond,
            lives = instance_.CurrentLife,
            weaponPieces = instance_.WeaponPieces,
            gameLevel = instance_.Level,
            gameStage = instance_.Stage,
            heroLevel = instance_.HeroLevel,
            fairyLevel = instance_.FairyLevel,
            towerLevel = instance_.TowerLevel,
            sfx = instance_.Sfx,
            bgm = instance_.Bgm,

            lastLifeUpdatedTime = Helper.GetUTCTimestamp(_lastLifeUpdatedTime),
            lastLoginTime = _lastLoginTime,
            lastLogoutTime = _lastLogoutTime,
            lastFreeCoinsTime = _lastFreeCoinsTime,
            todayOnlineTime = _todayOnlineTime,
            lastDailyDiamondAwardTime = ServerTime.Instance.GetUTCTimestamp(_lastGotDailyDiamondAwardTime),

            currentWeapon = _currWeaponType,
            weaponLevels = SaveLoad.SerializeIntDictionary<int>(_weaponTypeLevels),
            skillLevels = SaveLoad.SerializeIntDictionary<HeroSkillType>(_heroSkills),
            levelPassRecords = SaveLoad.SerializeIntDictionary<int>(_levelPassRecord),
            relicsKeys = string.Join(",", _havingRelicsKey.ToArray()),

            isOpenGotDailyDiamondAward = _isOpenGotDailyDiamondAward
        };

        return userData;
    }

    public void LoadData(UserData ud)
    {
        // Loading through the Update methods and setters sends one UI notification per value and
        // leaves Dirty true afterwards.
        UpdateCoin(ud.coins);
        UpdateDiamond(ud.diamonds);
        CurrentLife = ud.lives;
        UpdateWeaponPieces(ud.weaponPieces);
        Level = ud.gameLevel;
        Stage = ud.gameStage;
        // The three levels are written to fields directly, so loading reports no upgrade to
        // Tracker and sends no level notifications.
        _heroLevel = ud.heroLevel;
        _fairyLevel = ud.fairyLevel;
        _towerLevel = ud.towerLevel;
        Sfx = ud.sfx;
        Bgm = ud.bgm;

        _lastLifeUpdatedTime = Helper.FromUTCTimestamp(ud.lastLifeUpdatedTime);
        _lastLoginTime = ud.lastLoginTime;
        _lastLogoutTime = ud.lastLogoutTime;
        _lastFreeCoinsTime = ud.lastFreeCoinsTime;
        _todayOnlineTime = ud.todayOnlineTime;
        _lastGotDailyDiamondAwardTime = ServerTime.Instance.FromUTCTimestamp(ud.lastDailyDiamondAwardTime);

        // Also written to the field directly, so no CurrentWeaponType notification is sent.
        _currWeaponType = ud.currentWeapon;
        _weaponTypeLevels = SaveLoad.DeserializeIntDictionary<int>(ud.weaponLevels);
        _heroSkills = SaveLoad.DeserializeIntDictionary<HeroSkillType>(ud.skillLevels);
        _levelPassRecord = SaveLoad.DeserializeIntDictionary<int>(ud.levelPassRecords);
        // Splitting on commas means a key containing a comma comes back as several keys; an empty
        // or null string yields no keys.
        _havingRelicsKey = string.IsNullOrEmpty(ud.relicsKeys) ? new List<string>() : new List<string>(ud.relicsKeys.Split(','));

        // Runs after the skill dictionary is replaced, so skills unlocked by the loaded hero level
        // are added on top of the saved ones. The daily award flag is then set on the field, not
        // through the setter, so the status waits for the next UpdateStatus.
        CheckAndUnlockSkills();

        //避免向前兼容问题
        _isOpenGotDailyDiamondAward = ud.isOpenGotDailyDiamondAward;
    }
    #endregion
}
