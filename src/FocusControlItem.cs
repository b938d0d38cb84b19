using System;

/// <summary>
/// One axis of a FocusTargetFollower: enable follows the target on this axis, selfLimit clamps
/// the result to the min and max self limits.
/// </summary>
[Serializable]
public class FocusControlItem
{
    public bool enable;
    public bool selfLimit;
    public float minSelfLimit;
    public float maxSelfLimit;
}
