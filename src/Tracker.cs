/*
 * Sends analytics events through the base tracker's Track method, each with an event name, the
 * current level code and string fields built from user, level and battle state. Compound fields
 * join values with commas, and key/value pairs use a dot, as in "2.15". Login and pay events are
 * also passed on to FacebookHelper.
 */
using System.Collections.Generic;
using MTUnity;

public class Tracker : MTUnity.MTTracker
{
	public static Tracker Instance { get {
		return SingleObject.Get<Tracker>();
	} }

    /// <summary>
    /// Encodes level and stage as level*100+stage, so level 3 stage 2 gives 302; the code stays
    /// unique only while the stage is below 100.
    /// </summary>
    int CurrentLevel
    {
        get
        {
            return LevelController.Instance.CurrentLevel * 100 + LevelController.Instance.CurrentStage;
        }
    }

    /// <summary>
    /// Same encoding, applied to the user's own level and stage.
    /// </summary>
    int UserLevel
    {
        get
        {
            return User.Instance.Level * 100 + User.Instance.Stage;
        }
    }

	public void TrackLogin()
	{
        var user = User.Instance;
        // Account field: diamonds, coins, weapon pieces and life, separated by commas.
        string account = string.Format("{0},{1},{2},{3}", user.Diamond, user.Coin, user.WeaponPieces, user.CurrentLife);
        string damage = "" + DamageSystem.CurrentHeroDamage;
        int oldLife = user.CurrentLife;
        // Runs the life regeneration tick before tracking so the event carries how much life the
        // tick added; this changes the user's current life as a side effect.
        user.LifeRegenTick();
        int regen = user.CurrentLife - oldLife;
        string regenStr = "" + regen;
        Track("login", CurrentLevel, account, damage, regenStr);
        FacebookHelper.TrackLogin();
	}

    public void TrackBackground(double onlineTime, double todayOnlineTime)
    {
        var user = User.Instance;
        string account = string.Format("{0},{1},{2},{3}", user.Diamond, user.Coin, user.WeaponPieces, user.CurrentLife);
        string damage = "" + DamageSystem.CurrentHeroDamage;
        string time = "" + (int)onlineTime;
        string todayTime = "" + (int)todayOnlineTime;
        Track("background", CurrentLevel, account, damage, time, todayTime);
    }

    public void TrackEnterMap(bool firstTime)
    {
        // The first entry is sent as "0" and later ones as "1".
        string status = firstTime ? "0" : "1";
        Track("enterMap", CurrentLevel, status);
    }

    public void TrackLevelStart(bool firstTimeIn)
    {
        var user = User.Instance;
        string account = string.Format("{0},{1},{2},{3}", user.Diamond, user.Coin, user.WeaponPieces, user.CurrentLife);
        string damage = "" + DamageSystem.CurrentHeroDamage;
        string heroLevel = string.Format("{0},{1},{2}", user.HeroLevel, user.TowerLevel, user.FairyLevel);
        string weapon = user.CurrWeaponType + "." + user.GetWeaponLevel(user.CurrWeaponType);
        string skillLevels = "";
        // Comma-joins the level of each skill type from 0 up to HeroSkillType.Count; with three
        // types this gives something like "2,0,1".
        for (int i = 0; i < (int)HeroSkillType.Count; i++)
        {
            if (i > 0)
            {
                skillLevels += ",";
            }
            int heroSkillLevel = user.GetHeroSkillLevel((HeroSkillType)i);
            skillLevels += heroSkillLevel.ToString();
        }
        string firstTime = firstTimeIn ? "1" : "0";
        // 1 when the user's reached level is beyond the level being played.
        string higher = User.Instance.Level > LevelController.Instance.CurrentLevel ? "1" : "0";
        Track("levelStart", CurrentLevel, account, damage, heroLevel, weapon, skillLevels, firstTime, higher);
    }

    public void TrackLevelExit(bool win, BattleTrackInfo info)
    {
        var user = User.Instance;
        string account = string.Format("{0},{1},{2},{3}", user.Diamond, user.Coin, user.WeaponPieces, user.CurrentLife);
        string damage = "" + DamageSystem.CurrentHeroDamage;
        string challengeRes = "";
        if (win)
        {
            // A win appends how many times the level has been passed, so result 1 with 4 passes
            // gives "1.4".
            challengeRes = info.challengeResult + "." + User.Instance.GetLevelPassedTimes(LevelController.Instance.CurrentLevel);
        }
        else
        {
            challengeRes = "" + info.challengeResult;
        }
        // Keys 0, 2 and 3 tag the collected coins, diamonds and weapon pieces.
        string items = string.Format("{0},{1},{2}",
            FormatTrackStr(0, info.stats.coinCollect),
            FormatTrackStr(2, info.stats.diamondCollect),
            FormatTrackStr(3, info.stats.weaponPieceCollect));
        string wave = "" + info.wave;
        string useStone = "" + info.useStone;
        // Keyed by the current weapon type, with the number of hero skill uses.
        string useWeapon = FormatTrackStr(user.CurrWeaponType, info.heroSkillUsedNum);
        string skill = "";
        for (int i = 0; i < (int)HeroSkillType.Count; i++)
        {
            if (i > 0)
            {
                skill += ",";
            }
            skill += FormatTrackStr(i, info.skillsUsedNum[i]);
        }
        // The same fields are sent as levelPass on a win and as levelEnd otherwise.
        if (win)
        {
            Track("levelPass", CurrentLevel, account, damage, challengeRes, items,
                   wave, useStone, useWeapon, skill);
        }
        else
        {
            Track("levelEnd", CurrentLevel, account, damage, challengeRes, items,
                wave, useStone, useWeapon, skill);
        }
    }

    public void TrackUseGoods(SystemItemType type, ulong before, ulong num)
    {
        string reward = "" + (int)type;
        string value = "" + num;
        // Sent as before.after, where after is before minus num; 50 and 20 give "50.30".
        string res = before + "." + (before - num);
        Track("usegoods", CurrentLevel, reward, value, res);
    }

    public void TrackGotGoods(SystemItemType type, ulong value, ulong afterValue, GotGoodsSourceVia manner)
    {
        string rewardType = "" + (int)type;
        string valueStr = "" + value;
        string afterValueStr = "" + afterValue;
        string mannerStr = "" + (int)manner;
        Track("gotgoods", CurrentLevel, rewardType, valueStr, afterValueStr, mannerStr);
    }

    string FormatTrackStr(int key, ulong value)
    {
        return key + "." + value;
    }

    string FormatTrackStr(int key, int value)
    {
        return key + "." + value;
    }

    public void TrackUpgrade(int type, int subType, int before, int after)
    {
        string typeStr = "" + type;
        string subTypeStr = "" + subType;
        string beforeStr = "" + before;
        string afterStr = "" + after;
        Track("Upgrade", CurrentLevel, typeStr, subTypeStr, beforeStr, afterStr);
    }

    public void TrackPay(string iapName, int finsihDiamondNum, int cents, string currency, PaySourceVia via)
    {
        string totalDiamond = "" + finsihDiamondNum;
        string sourceStr = "" + via;
        Track("pay", CurrentLevel, iapName, totalDiamond, cents + "." + currency, sourceStr);
        // Converts cents to whole currency units for Facebook, so 499 becomes 4.99.
        FacebookHelper.TrackPay(cents / 100f, currency);
    }

    public void TrackUseDiamond(List<SystemItem> items, int beforeValue, int afterValue, CostDiamondSourceVia via)
    {
        string type = "";
        string numStr = "";
        // Sent as spent.remaining; 100 before and 70 after give "30.70".
        string valueStr = "" + (beforeValue - afterValue) + "." + afterValue;
        string sourceStr = "" + via;
        // More than one item is logged as a single Pack with count 1; a single item logs its own
        // type and value.
        if (items.Count > 1)
        {
            type += SystemItemType.Pack;
            numStr += "1";
        }
        else
        {
            type += items[0].type;
            numStr += items[0].value;
        }
        string des = SystemItem.GetSystemItemsTrackDes(items);
        Track("buyWithCash", CurrentLevel, type, numStr, valueStr, sourceStr, des);
    }

    public void TrackOtherCost(SystemItem item, ulong beforeValue, ulong afterValue, OtherCostSourceVia via)
    {
        string type = "" + item.type;
        string numStr = "" + item.value;
        string valueStr = "" + (beforeValue - afterValue) + "." + afterValue;
        string sourceStr = "" + via;
        string des = SystemItem.GetSystemItemTrackDes(item);
        Track("buyWhithToken", CurrentLevel, type, numStr, valueStr, sourceStr, des);
    }

    public void TrackGuide(GuideType type, int step)
    {
        // The guide type field is fixed at "0", the module is the enum name and the status is the
        // step number.
        string guideType = "0";
        string module = "" + type;
        string status = "" + step;
        Track("userGuide", CurrentLevel, guideType, module, status);
    }

    public void TrackVideoAd(VideoAdSupplierType type, VideoAdAction action, VideoAdSourceVia source, List<SystemItem> items)
    {
        string typeStr = "" + type;
        string actionStr = "" + action;
        string sourceStr = "" + source;
        string rewardTypeStr = SystemItem.GetSystemItemsTrackDes(items);
        Track("ads", CurrentLevel, typeStr, actionStr, sourceStr, rewardTypeStr);
    }
}
