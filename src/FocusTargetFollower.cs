/*
 * Moves this object toward a target each frame. The goal is the target's Creature center, or else
 * its transform position, plus a stored offset. FocusVec3Control decides axis by axis whether that
 * axis follows the goal and whether it is clamped. The share of the remaining offset moved each
 * frame comes from speedControls, which Awake sorts by ascending range: the larger the offset, the
 * higher the interpolated speed.
 */
using UnityEngine;

[System.Serializable]
public struct FocusSpeedControl
{
    public float range;
    public float speed;

    public FocusSpeedControl(FocusSpeedControl clone)
    {
        range = clone.range;
        speed = clone.speed;
    }

    public string LogSelf()
    {
        return "range = " + range + ", speed = " + speed;
    }
}

[System.Serializable]
public class FocusTargetFollower : MonoBehaviour
{
    public GameObject target;

    public bool relativePosition;
    public FocusVec3Control positionControl;
    public FocusSpeedControl[] speedControls;

    Vector3 positionDistance;

    public void SetTarget(GameObject value, Vector3 distance)
    {
        target = value;
        positionDistance = distance;
    }

    /// <summary>
    /// Returns the vector from the current position to the controlled goal, or zero and false when
    /// there is no target. An axis with enable off keeps the current coordinate, so its component
    /// is zero.
    /// </summary>
    public bool GetDistance(out Vector3 value)
    {
        if (target)
        {
            Vector3 basePos = transform.position;
            Vector3 targetPos = TargetPosition;
            value = GetUpdateByControl(basePos, targetPos, positionDistance, positionControl);
            value -= basePos;
            return true;
        }
        value = Vector3.zero;
        return false;
    }

    Vector3 TargetPosition
    {
        get
        {
            Creature creature = target.GetComponent<Creature> ();
            if (creature != null) {
                return creature.CenterPosition;
            } else {
                return target.transform.position;
            }
        }
    }


    void Awake()
    {
        if (null != target)
        {
            // With relativePosition set, the current separation is kept as the offset; otherwise
            // the offset is zero and the object converges onto the target.
            SetTarget(target, relativePosition ? transform.position - TargetPosition : Vector3.zero);
        }
        OrderSpeedControls();
    }

    /// <summary>
    /// Makes every range and speed non-negative, then selection-sorts the entries by ascending
    /// range, which RateTimeOfMove relies on.
    /// </summary>
    void OrderSpeedControls()
    {
        for (int i = 0; i < speedControls.Length; ++i)
        {
            speedControls[i].range = Mathf.Abs(speedControls[i].range);
            speedControls[i].speed = Mathf.Abs(speedControls[i].speed);
        }

        for (int i = 0; i < speedControls.Length; ++i)
        {
            for (int j = i + 1; j < speedControls.Length; ++j)
            {
                if (Mathf.Abs(speedControls[j].range) < Mathf.Abs(speedControls[i].range))
                {
                    FocusSpeedControl temp = new FocusSpeedControl(speedControls[i]);
                    speedControls[i] = new FocusSpeedControl(speedControls[j]);
                    speedControls[j] = new FocusSpeedControl(temp);
                }
            }
        }

        for (int i = 0; i < speedControls.Length; ++i)
        {
            speedControls[i].range = Mathf.Abs(speedControls[i].range);
            speedControls[i].speed = Mathf.Abs(speedControls[i].speed);
        }
    }


    /// <summary>
    /// Picks the target coordinate when enable is set and the current one otherwise, then clamps
    /// the result to the self limits if selfLimit is set.
    /// </summary>
    float getValue(float baseValue, float targetValue, FocusControlItem limit)
    {
        float value = baseValue;
        if (limit.enable)
        {
            value = targetValue;
        }

        if (limit.selfLimit)
        {
            value = Mathf.Clamp(value, limit.minSelfLimit, limit.maxSelfLimit);
        }

        return value;
    }

    Vector3 GetUpdateByControl(Vector3 basePos, Vector3 targetPos, Vector3 distance, FocusVec3Control control)
    {
        return new Vector3(getValue(basePos.x, targetPos.x + distance.x, control.x),
            getValue(basePos.y, targetPos.y + distance.y, control.y),
            getValue(basePos.z, targetPos.z + distance.z, control.z));
    }

    float RateTimeOfMove(Vector3 offset)
    {
        float speed = -1f;
        // The distance is the largest absolute component of the offset, not its length.
        float distance = Mathf.Max(new float[] { Mathf.Abs(offset.x)
            , Mathf.Abs(offset.y)
            , Mathf.Abs(offset.z) });
        // Each entry whose range does not exceed the distance sets the speed. At the first entry
        // whose range does exceed it, the speed is interpolated only if an earlier entry already
        // set a positive speed. Example with entries (1,2), (5,10) and (10,20) and distance 7: the
        // speed goes to 2, then to 10, then at i=2 becomes 10 + (7-5)/(10-5)*(20-10) = 14.
        for (int i = 0; i < speedControls.Length; ++i)
        {
            if (speedControls[i].range > distance)
            {
                if (speed > 0f)
                {
                    if (i > 1)
                    {
                        speed = speedControls[i - 1].speed + (distance - speedControls[i - 1].range)
                            / (speedControls[i].range - speedControls[i - 1].range)
                            * (speedControls[i].speed - speedControls[i - 1].speed);
                    }
                    else
                    {
                        // At i equal to 1, the speed scales linearly from zero up to entry 1's
                        // speed.
                        speed = distance / speedControls[i].range * speedControls[i].speed;
                    }
                }
                break;
            }
            speed = speedControls[i].speed;
        }
        // When no positive speed was found, for example because the first range already exceeds
        // the distance, the method returns 1 and the whole offset is covered in one frame.
        if (speed > 0f)
        {
            float rateTime = distance / speed;
            // Continuing the example, rateTime is 7/14 = 0.5 s; with a deltaTime of 0.02 the
            // object moves 0.04 of the offset, capped at 1 when the frame is longer than rateTime.
            return (Time.deltaTime > rateTime) ? 1f : Time.deltaTime / rateTime;
        }
        return 1f;
    }

    /// <summary>
    /// Runs in LateUpdate so that it reads target positions after their Update calls have moved
    /// them this frame.
    /// </summary>
    void LateUpdate()
    {
        Vector3 distance;
        if (GetDistance(out distance))
        {
            float rateTime = RateTimeOfMove(distance);
            transform.Translate(distance * rateTime, Space.World);
        }
    }
}
