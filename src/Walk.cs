/*
 * Default movement. It starts only when the creature has no other action running. It then faces
 * the tower, plays the walk animation and pushes along the facing direction on each Execute, and
 * it stops the animation on Exit.
 */
using UnityEngine;

public class Walk : MobAction
{
    public float walkForce = 110;

    protected override void Awake()
    {
        _type = MobActionType.Walk;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void CheckEnter()
    {
        if (_creature.HasNoMobAction())
        {
            _creature.ApplyForExecutingMobAction(this, true);
        }
    }

    public override void Enter()
    {
        _creature.FaceTheTower();
        _creature.AnimStartWalk();
    }

    public override void Exit()
    {
        _creature.AnimStopWalk();
    }

    public override void Execute()
    {
        float force = walkForce * _creature.SpeedFactor;
        Vector2 walkDir = _creature.direction;
        // With mass 2, SpeedFactor 1 and direction (1, 0), the force is (220, 0), which is an
        // acceleration of 110 whatever the mass.
        Vector2 fv = walkDir * force * _rigidBody.mass;

        _rigidBody.AddRelativeForce(fv);

    }

}
