/*
 * Pairs a RelicType with a float value as a plain data holder.
 */
using UnityEngine;

public class RelicInfo
{
    public RelicType type;
    public float value;
}
