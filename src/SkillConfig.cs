using MTUnity.GoogleAPI;

public class SkillConfig : Config
{
    /// <summary>
    /// Indexed by HeroSkillType.
    /// </summary>
    public HeroSkillInfo[] skills;

    /// <summary>
    /// Undefined, Count and skills with no row in the sheet give null.
    /// </summary>
    public HeroSkillInfo GetHeroSkillInfo(HeroSkillType type)
    {
        int index = (int)type;
        if (skills != null && index >= 0 && index < skills.Length)
        {
            return skills[index];
        }

        return null;
    }

    public SkillLevelInfo GetLevelInfo(HeroSkillType type, int level)
    {
        HeroSkillInfo info = GetHeroSkillInfo(type);
        if (info == null)
        {
            return null;
        }

        return info.GetLevelInfo(level);
    }

    /// <summary>
    /// Data rows start at row 2, one per skill level, each skill's levels in order from 1; the first
    /// empty skill cell ends the table.
    /// </summary>
    public override void UpdateConfig(MTSpreadsheet doc)
    {
        var sheet = doc.GetWorksheet("技能");
        int rowCount = (int)sheet.RowCount;
        skills = new HeroSkillInfo[(int)HeroSkillType.Count];

        for (int i = 2; i <= rowCount; ++i)
        {
            // skill type, 1
            if (!sheet.HasCell(i, 1))
            {
                break;
            }
            int type = sheet.GetIntValue(i, 1);
            if (type < 0 || type >= skills.Length)
            {
                continue;
            }
            if (skills[type] == null)
            {
                skills[type] = new HeroSkillInfo();
            }

            // level, 2; damage, 3; duration, 4; cost, 5; extra, 6
            var info = new SkillLevelInfo();
            info.level = sheet.GetIntValue(i, 2);
            info.damage = sheet.GetFloatValue(i, 3);
            info.duration = sheet.GetFloatValue(i, 4);
            info.cost = (ulong)sheet.GetIntValue(i, 5);
            info.extra = sheet.GetFloatValue(i, 6);
            skills[type].infos.Add(info);

            // hero level that unlocks the skill, 7; every row of a skill repeats it.
            skills[type].limitHerolevel = sheet.GetIntValue(i, 7);
        }

        Refresh(gameObject);
    }
}
