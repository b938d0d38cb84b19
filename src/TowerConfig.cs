/*
 * Builds the tower's per-level attack table from a spreadsheet in two passes. The first pass scans
 * the growth sheet from row 3 for level cells to find the highest level and the last such row. The
 * second pass fills an array indexed directly by level. A single attack interval read from the
 * general sheet is shared by all levels.
 */
using System;
using MTUnity.GoogleAPI;

public class TowerConfig : AllyConfig 
{
    public AllyLevelInfo[]  levels;
    public int maxLevel;

    public override int MaxLevel
    {
        get {
            return maxLevel;
        }
    }

    /// <summary>
    /// Valid levels run from 1 to maxLevel, so level 0 or anything past the array returns null.
    /// </summary>
    public override AllyLevelInfo GetLevelInfo(int level)
    {
        if (level > 0 && levels.Length > level)
            return levels[level];

        return null;
    }

    public override void UpdateConfig(MTSpreadsheet doc)
    {
        var general = doc.GetWorksheet("通用");
        float attackInterval = general.GetFloatValue("C20");

        var sheet = doc.GetWorksheet("成长");
        var rowCount = (int)sheet.RowCount;
        // Starting at 1 means the array has at least two slots even when no row holds a level.
        maxLevel = 1;

        int lastRow = 1;
        for (int i = 3; i <= rowCount; ++i)
        {
            // level, 1
            if (!sheet.HasCell(i, 1))
            {
                continue;
            }

            int level = sheet.GetIntValue(i, 1);
            maxLevel = Math.Max(maxLevel, level);

            lastRow = i;
        }

        levels = new AllyLevelInfo[maxLevel + 1];

        // This accumulator persists across rows, so each level's append rates include props merged
        // from earlier rows by UpdatePropMax.
        AttackData data = new AttackData(new DamageData(0f, 0f, 0f, 0f), new AttackSpeedData(0f, 0f));

        for (int i = 3; i <= lastRow; ++i)
        {
            // level, 1
            int level = sheet.GetIntValue(i, 1);

            // damage, 7
            float damage = sheet.GetFloatValue(i, 7);

            // cost, 9
            int cost = sheet.GetIntValue(i, 9);

            // addon prop, 8
            PropValue propValue = null;
            if (sheet.HasCell(i, 8))
            {
                propValue = Config.ParsePropValue(sheet, i, 8);
            }

            if (propValue != null)
            {
                AttackData upData = DamageSystem.GetAttackDataFromProp(propValue);
                data.UpdatePropMax(upData);
            }

            float damageAppend = data.damage.baseHarm.baseHarmAppendRate;
            float attackSpeed = data.speed.attackSpeedAppendRate;
            // Base damage comes from column 7 of this row alone, while the append rates come from
            // the accumulator.
            AttackData attackData = new AttackData(new DamageData(damage, damageAppend, 0f, 0f), new AttackSpeedData(attackInterval, attackSpeed));

            var towerLevelInfo = new AllyLevelInfo();
            towerLevelInfo.level = level;
            towerLevelInfo.cost = (ulong)cost;
            towerLevelInfo.attackData = attackData;
            towerLevelInfo.propAdd = propValue;

            levels[level] = towerLevelInfo;
        }

        Refresh(gameObject);
    }

}
