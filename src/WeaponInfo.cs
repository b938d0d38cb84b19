using System;
using System.Collections.Generic;

/// <summary>
/// One weapon: the hero skill it brings and its levels in order, infos[0] being level 1.
/// </summary>
[Serializable]
public class WeaponInfo
{
    public int type;
    public HeroSkillType skillType;
    public List<WeaponBaseInfo> infos = new List<WeaponBaseInfo>();

    /// <summary>
    /// Levels start at 1; level 0 (not owned) and levels past the last give null.
    /// </summary>
    public WeaponBaseInfo GetWeaponBaseInfo(int level)
    {
        if (level > 0 && level <= infos.Count)
        {
            return infos[level - 1];
        }

        return null;
    }
}
