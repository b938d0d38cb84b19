using System;
using System.Collections.Generic;

/// <summary>
/// One hero skill: its levels in order, infos[0] being level 1, and the hero level that unlocks it.
/// </summary>
[Serializable]
public class HeroSkillInfo
{
    public int limitHerolevel;
    public List<SkillLevelInfo> infos = new List<SkillLevelInfo>();

    /// <summary>
    /// Levels start at 1; level 0 and levels past the last give null.
    /// </summary>
    public SkillLevelInfo GetLevelInfo(int level)
    {
        if (level > 0 && level <= infos.Count)
        {
            return infos[level - 1];
        }

        return null;
    }
}
