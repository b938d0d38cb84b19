using UnityEngine;

/// <summary>
/// Turns damage data into the damage that lands, and gives each ally's damage at the user's
/// current levels.
/// </summary>
public static class DamageSystem
{
    const string PROP_DAMAGE = "baseHarmAppendRate";
    const string PROP_SPEED = "attackSpeedAppendRate";

    /// <summary>
    /// Base harm times one plus its append rate and the hero level's rate; e.g. 10 harm, rate 0.2
    /// and a level rate of 0.1 give 13.
    /// </summary>
    public static DamageResultData CountDamage(DamageData damageData)
    {
        BaseHarmData harm = damageData.baseHarm;
        float levelRate = damageData.startBaseHarmAppendRate + damageData.everyLevelAppendOn * (User.Instance.HeroLevel - 1);
        return new DamageResultData(harm.baseHarm * (1 + harm.baseHarmAppendRate + levelRate), true);
    }

    /// <summary>
    /// A sheet prop such as "baseHarmAppendRate 0.1" or "attackSpeedAppendRate 0.25" as attack
    /// data holding only that rate; an unknown name gives no bonus.
    /// </summary>
    public static AttackData GetAttackDataFromProp(PropValue prop)
    {
        AttackData data = new AttackData(new DamageData(0, 0, 0, 0), new AttackSpeedData(0, 0));
        if (prop.name == PROP_DAMAGE)
        {
            data.damage.baseHarm.baseHarmAppendRate = prop.value;
        }
        else if (prop.name == PROP_SPEED)
        {
            data.speed.attackSpeedAppendRate = prop.value;
        }
        else
        {
            Debug.LogWarning("Unknown prop: " + prop.name);
        }
        return data;
    }

    public static float CurrentHeroDamage
    {
        get { return Hero.GetHeroFinalDamage(); }
    }

    public static float CurrentTowerDamage
    {
        get { return GetAllyDamage(Config.Get<TowerConfig>(), User.Instance.TowerLevel); }
    }

    public static float CurrentFairyDamage
    {
        get { return GetAllyDamage(Config.Get<FairyConfig>(), User.Instance.FairyLevel); }
    }

    /// <summary>
    /// A level the config does not hold deals no damage.
    /// </summary>
    static float GetAllyDamage(AllyConfig config, int level)
    {
        AllyLevelInfo info = config.GetLevelInfo(level);
        if (info == null)
        {
            return 0;
        }
        return info.attackData.damage.baseHarm.CountBaseHarm();
    }
}
