/*
 * Turns the growth sheet into one AllyLevelInfo per level. A first pass finds the highest level
 * and the last row with a level cell. A second pass fills an array indexed directly by level,
 * carrying the best prop bonuses forward. The config is then refreshed through Refresh.
 */
using System;
using MTUnity.GoogleAPI;

public class FairyConfig : AllyConfig
{
    public AllyLevelInfo[] levels;
    public int maxLevel;

    public override int MaxLevel
    {
        get {
            return maxLevel;
        }
    }

    public override AllyLevelInfo GetLevelInfo(int level)
    {
        // Index 0 is never returned. For example, with maxLevel 10 the array has 11 slots and only
        // levels 1 to 10 resolve.
        if (level > 0 && levels.Length > level)
            return levels[level];

        return null;
    }

    /// <summary>
    /// Reads the fairy's columns of the growth sheet, as TowerConfig reads the tower's.
    /// </summary>
    public override void UpdateConfig(MTSpreadsheet doc)
    {
        var general = doc.GetWorksheet("通用");
        float attackInterval = general.GetFloatValue("C21");

        var sheet = doc.GetWorksheet("成长");
        var rowCount = (int)sheet.RowCount;
        // Starting at 1 keeps the array at two slots or more even when no row holds a level.
        maxLevel = 1;

        int lastRow = 1;
        // Data rows start at row 3.
        for (int i = 3; i <= rowCount; ++i)
        {
            if (!sheet.HasCell(i, 1))
            {
                continue;
            }

            int level = sheet.GetIntValue(i, 1);
            maxLevel = Math.Max(maxLevel, level);

            lastRow = i;
        }

        levels = new AllyLevelInfo[maxLevel + 1];

        // Keeps the largest prop bonuses of all rows up to each level.
        AttackData data = new AttackData(new DamageData(0f, 0f, 0f, 0f), new AttackSpeedData(0f, 0f));

        for (int i = 3; i <= lastRow; ++i)
        {
            // level, 1
            int level = sheet.GetIntValue(i, 1);

            // damage, 11
            float damage = sheet.GetFloatValue(i, 11);

            // cost, 13
            int cost = sheet.GetIntValue(i, 13);

            // addon prop, 12
            PropValue propValue = null;
            if (sheet.HasCell(i, 12))
            {
                propValue = Config.ParsePropValue(sheet, i, 12);
            }

            if (propValue != null)
            {
                AttackData upData = DamageSystem.GetAttackDataFromProp(propValue);
                data.UpdatePropMax(upData);
            }

            // The rates are cumulative. A 0.1 damage rate granted at level 3 still applies at
            // level 4 when that row has no prop.
            float damageAppend = data.damage.baseHarm.baseHarmAppendRate;
            float attackSpeed = data.speed.attackSpeedAppendRate;
            // Every level uses the same interval from general sheet cell C21.
            AttackData attackData = new AttackData(new DamageData(damage, damageAppend, 0f, 0f), new AttackSpeedData(attackInterval, attackSpeed));

            var fairyLevelInfo = new AllyLevelInfo();
            fairyLevelInfo.level = level;
            fairyLevelInfo.cost = (ulong)cost;
            fairyLevelInfo.attackData = attackData;
            // Holds only this row's own prop, or null when column 12 is empty.
            fairyLevelInfo.propAdd = propValue;

            // When two rows share a level, the later row overwrites the earlier one.
            levels[level] = fairyLevelInfo;
        }

        Refresh(gameObject);
    }
}
