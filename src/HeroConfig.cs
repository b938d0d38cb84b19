/*
 * Loads the hero's per-level stats from a spreadsheet into the levels array, indexed directly by
 * level number. A first pass finds the highest level and the last row with a level in column 1. A
 * second pass builds each AllyLevelInfo from damage, cost and an optional prop, and Refresh runs
 * afterwards.
 */
using UnityEngine;

using MTUnity.GoogleAPI;

public class HeroConfig : AllyConfig
{
    public AllyLevelInfo[] levels;
    public int maxLevel;

    public override int MaxLevel
    {
        get
        {
            return maxLevel;
        }
    }

    public override AllyLevelInfo GetLevelInfo(int level)
    {
        // Only indices from 1 to Length - 1 are valid; level 0 or a level past the array gives
        // null.
        if (level > 0 && levels.Length > level)
        {
            return levels[level];
        }

        return null;
    }

    public override void UpdateConfig(MTSpreadsheet doc)
    {
        var worksheet = doc.GetWorksheet("通用");
        // Starting append rate and per-level increment come from fixed cells C13 and C14 of the
        // first worksheet.
        float startBaseHarmAppendRate = worksheet.GetFloatValue("C13");
        float everyLevelAppendOn = worksheet.GetFloatValue("C14");

        worksheet = doc.GetWorksheet("成长");

        int rowCount = (int)worksheet.RowCount;
        this.maxLevel = 1;
        int lastLevelRow = 1;
        // Rows start at 3, and rows with an empty column 1 are skipped in this pass.
        for (int i = 3; i <= rowCount; ++i)
        {
            if (!worksheet.HasCell(i, 1))
            {
                continue;
            }
            var level = worksheet.GetIntValue(i, 1);

            this.maxLevel = System.Math.Max(this.maxLevel, level);

            lastLevelRow = i;
        }

        // Size maxLevel + 1 lets the level number be the index; slot 0 stays unused.
        this.levels = new AllyLevelInfo[this.maxLevel + 1];

        AttackData attackDataMax = new AttackData(new DamageData(0, 0, 0, 0),
            new AttackSpeedData(0, 0));
        for (int i = 3; i <= lastLevelRow; ++i)
        {
            var level = worksheet.GetIntValue(i, 1);
            var damage = worksheet.GetFloatValue(i, 3);
            var cost = worksheet.GetIntValue(i, 5);
            PropValue prop = null;
            if (worksheet.HasCell(i, 4))
            {
                prop = Config.ParsePropValue(worksheet, i, 4);
            }

            if (prop != null)
            {
                var propAttr = DamageSystem.GetAttackDataFromProp(prop);
                // attackDataMax carries over between rows, so a row without a prop keeps the
                // append rate left by earlier rows.
                attackDataMax.UpdatePropMax(propAttr);
            }

            var baseHarmAppendRate = attackDataMax.damage.baseHarm.baseHarmAppendRate;

            AllyLevelInfo newLevel = new AllyLevelInfo();
            newLevel.level = level;
            newLevel.cost = (ulong)cost;
            newLevel.attackData = new AttackData(new DamageData(damage, baseHarmAppendRate, startBaseHarmAppendRate, everyLevelAppendOn),
                new AttackSpeedData(0, 0));
            newLevel.propAdd = prop;
            this.levels[level] = newLevel;
        }

        Refresh(this.gameObject);
    }
}
