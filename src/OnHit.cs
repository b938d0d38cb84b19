/*
 * Keeps the mob in a hit state for half a second after the last hit. Enter opens the window, each
 * ReEnter extends it and counts the hit, and CheckExit ends the action once the window has passed.
 */
using UnityEngine;

public class OnHit : MobAction {
    readonly static float quickJumpForce = 30;
    float duration = 0.5f;
    float endTime;
    int hitCount;

    protected override void Awake()
    {
        _type = MobActionType.OnHit;
    }

    protected override void CheckExit()
    {
        if (Time.time > endTime)
        {
            StopAndClear();
        }
    }


    public override void Enter() {
        hitCount = 1;
        endTime = Time.time + duration;
	}

    public override void ReEnter()
    {
        endTime = Time.time + duration;
        hitCount++;
        // Triggers on hits 9, 18, 27 and so on. Because the impulse is scaled by mass, the upward
        // velocity change is always 30.
        if (_creature.ClassType == MobClassType.Elite && (hitCount % 9 == 0) )
        {
            // elite mobs jump on every 9th hit
            _rigidBody.AddForce(quickJumpForce * _rigidBody.mass * Vector2.up, ForceMode2D.Impulse);
        }
    }
}
