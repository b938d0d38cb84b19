/*
 * Walk action for the tutorial dummy mob: it records the creature's distance to its target at
 * start and pushes it toward the tower only while that distance is larger than the starting value.
 */
using UnityEngine;

public class DummyWalk : MobAction
{
	private float _startDistance;
	public float walkForce = 110;

	protected override void Awake()
	{
		this._type = MobActionType.Walk;
	}

	protected override void Start()
	{
		base.Start();
		_startDistance = _creature.targetDistance;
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
		// For example, starting at 8 and pushed out to 10, it walks until the distance is 8 or
		// less.
		if (_creature.targetDistance <= _startDistance)
		{
			return;
		}
		var force = walkForce * _creature.SpeedFactor;
		Vector2 vec2 = _creature.direction * force * _rigidBody.mass;
		_rigidBody.AddRelativeForce(vec2);
	}
}
