using System.Collections.Generic;
using MTUnity.GoogleAPI;

public class LevelConfig : Config
{
    /// <summary>
    /// Indexed by level number; index 0 stays empty.
    /// </summary>
    public LevelInfo[] levels;
    public int maxLevel;

    public int GetMaxLevel()
    {
        return maxLevel;
    }

    /// <summary>
    /// Levels and stages start at 1; anything out of range gives null.
    /// </summary>
    public StageInfo GetStage(int level, int stage)
    {
        if (level > 0 && level < levels.Length && levels[level] != null
            && stage > 0 && stage <= levels[level].stages.Count)
        {
            return levels[level].stages[stage - 1];
        }

        return null;
    }

    /// <summary>
    /// The level sheet holds one row per group of mobs in a wave; the drop sheet holds one row per
    /// mob class of a stage. Both start at row 2 and end at the first empty level cell.
    /// </summary>
    public override void UpdateConfig(MTSpreadsheet doc)
    {
        var sheet = doc.GetWorksheet("关卡");
        int rowCount = (int)sheet.RowCount;

        // First pass finds the highest level, so levels map directly to indices.
        maxLevel = 1;
        for (int i = 2; i <= rowCount && sheet.HasCell(i, 1); ++i)
        {
            maxLevel = System.Math.Max(maxLevel, sheet.GetIntValue(i, 1));
        }
        levels = new LevelInfo[maxLevel + 1];

        for (int i = 2; i <= rowCount && sheet.HasCell(i, 1); ++i)
        {
            // level, 1; stage, 2; wave, 3
            StageInfo stage = GetOrAddStage(sheet.GetIntValue(i, 1), sheet.GetIntValue(i, 2));
            int wave = sheet.GetIntValue(i, 3);
            while (stage.waves.Count < wave)
            {
                stage.waves.Add(new WaveInfo());
            }

            // spawn point, 5; prefab key, 6; size, 7; count, 8; interval, 9
            var mob = new MobGenerateInfo();
            mob.genePosIndex = sheet.GetIntValue(i, 5);
            mob.prefabKey = sheet.GetIntValue(i, 6);
            mob.size = ParseSection(sheet, i, 7);
            mob.num = sheet.GetIntValue(i, 8);
            mob.intervalIndex = sheet.GetFloatValue(i, 9);
            // hp, 10; summon rate, 11; mass, 12; walk force, 13; jump force, 14
            mob.info = new MobBasicInfo(sheet.GetIntValue(i, 10), sheet.GetFloatValue(i, 11),
                sheet.GetFloatValue(i, 12), sheet.GetFloatValue(i, 13), sheet.GetFloatValue(i, 14));

            // side, 4: 0 left, 1 right
            WaveInfo waveInfo = stage.waves[wave - 1];
            if (sheet.GetIntValue(i, 4) == 0)
            {
                waveInfo.Left.Add(mob);
            }
            else
            {
                waveInfo.Right.Add(mob);
            }
        }

        sheet = doc.GetWorksheet("掉落");
        rowCount = (int)sheet.RowCount;
        for (int i = 2; i <= rowCount && sheet.HasCell(i, 1); ++i)
        {
            // level, 1; stage, 2; mob class, 3
            StageInfo stage = GetOrAddStage(sheet.GetIntValue(i, 1), sheet.GetIntValue(i, 2));
            int mobClass = sheet.GetIntValue(i, 3);

            // coins, 4; coins in a chest, 5; weapon pieces, 6
            stage.coin[mobClass] = ParseSection(sheet, i, 4);
            stage.coinInTreasure[mobClass] = ParseSection(sheet, i, 5);
            stage.weaponPieces[mobClass] = ParseSection(sheet, i, 6);
        }

        Refresh(gameObject);
    }

    private StageInfo GetOrAddStage(int level, int stage)
    {
        if (levels[level] == null)
        {
            levels[level] = new LevelInfo();
        }
        List<StageInfo> stages = levels[level].stages;
        while (stages.Count < stage)
        {
            stages.Add(new StageInfo());
        }

        return stages[stage - 1];
    }
}
