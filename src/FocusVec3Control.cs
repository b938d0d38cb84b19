using System;

/// <summary>
/// Per-axis controls of a FocusTargetFollower.
/// </summary>
[Serializable]
public class FocusVec3Control
{
    public FocusControlItem x = new FocusControlItem();
    public FocusControlItem y = new FocusControlItem();
    public FocusControlItem z = new FocusControlItem();
}
