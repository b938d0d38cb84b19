using MTUnity.GoogleAPI;

public class WeaponConfig : Config
{
    /// <summary>
    /// Indexed by weapon type, 0 to 5 as EnumMappingHelper maps them.
    /// </summary>
    public WeaponInfo[] weapons;
    public int weaponGuideBuyType;
    public int weaponGuideLimitHeroLevel;

    /// <summary>
    /// -1 (no weapon) and types with no row in the sheet give null.
    /// </summary>
    public WeaponInfo GetWeaponInfo(int type)
    {
        if (weapons != null && type >= 0 && type < weapons.Length)
        {
            return weapons[type];
        }

        return null;
    }

    /// <summary>
    /// Data rows start at row 2, one per weapon level, each weapon's levels in order from 1; the
    /// first empty type cell ends the table. The weapon guide settings come from the general sheet.
    /// </summary>
    public override void UpdateConfig(MTSpreadsheet doc)
    {
        var general = doc.GetWorksheet("通用");
        weaponGuideBuyType = general.GetIntValue("C31");
        weaponGuideLimitHeroLevel = general.GetIntValue("C32");

        var sheet = doc.GetWorksheet("武器");
        int rowCount = (int)sheet.RowCount;

        // First pass finds the highest weapon type, so types map directly to indices.
        int maxType = -1;
        int lastRow = 1;
        for (int i = 2; i <= rowCount; ++i)
        {
            if (!sheet.HasCell(i, 1))
            {
                break;
            }
            maxType = System.Math.Max(maxType, sheet.GetIntValue(i, 1));
            lastRow = i;
        }

        weapons = new WeaponInfo[maxType + 1];
        for (int i = 2; i <= lastRow; ++i)
        {
            // weapon type, 1
            int type = sheet.GetIntValue(i, 1);
            if (type < 0)
            {
                continue;
            }
            if (weapons[type] == null)
            {
                weapons[type] = new WeaponInfo();
                weapons[type].type = type;
            }

            // hero skill, 2; every row of a weapon repeats it.
            weapons[type].skillType = (HeroSkillType)sheet.GetIntValue(i, 2);

            // level, 3; cost in pieces, 4; hero skill cooldown, 5; hero damage, 6
            var info = new WeaponBaseInfo();
            info.level = sheet.GetIntValue(i, 3);
            info.cost = (ulong)sheet.GetIntValue(i, 4);
            info.heroSkillCd = sheet.GetFloatValue(i, 5);
            info.heroDamage = sheet.GetFloatValue(i, 6);
            weapons[type].infos.Add(info);
        }

        Refresh(gameObject);
    }
}
