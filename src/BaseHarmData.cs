using System;

/// <summary>
/// Base damage and the rate appended to it by props, e.g. 10 with a rate of 0.2 counts as 12.
/// </summary>
[Serializable]
public class BaseHarmData
{
    public float baseHarm;
    public float baseHarmAppendRate;

    public BaseHarmData(float baseHarm, float baseHarmAppendRate)
    {
        this.baseHarm = baseHarm;
        this.baseHarmAppendRate = baseHarmAppendRate;
    }

    public float CountBaseHarm()
    {
        return baseHarm * (1 + baseHarmAppendRate);
    }
}
