using System;

/// <summary>
/// What an attack deals: base harm plus the hero's append rate from the general sheet, which
/// starts at startBaseHarmAppendRate and grows by everyLevelAppendOn with each hero level above 1.
/// </summary>
[Serializable]
public class DamageData
{
    public BaseHarmData baseHarm;
    public float startBaseHarmAppendRate;
    public float everyLevelAppendOn;

    public DamageData()
    {
        baseHarm = new BaseHarmData(0, 0);
    }

    public DamageData(float baseHarm, float baseHarmAppendRate, float startBaseHarmAppendRate, float everyLevelAppendOn)
    {
        this.baseHarm = new BaseHarmData(baseHarm, baseHarmAppendRate);
        this.startBaseHarmAppendRate = startBaseHarmAppendRate;
        this.everyLevelAppendOn = everyLevelAppendOn;
    }

    /// <summary>
    /// Adds every value of the other data to this one, e.g. a weapon's harm to the hero level's.
    /// </summary>
    public void AddData(DamageData other)
    {
        baseHarm.baseHarm += other.baseHarm.baseHarm;
        baseHarm.baseHarmAppendRate += other.baseHarm.baseHarmAppendRate;
        startBaseHarmAppendRate += other.startBaseHarmAppendRate;
        everyLevelAppendOn += other.everyLevelAppendOn;
    }
}
