/*
 * Pushes the mob toward the defence tower. It asks the creature to start whenever it is not
 * running. Enter faces the tower and starts the walk animation, and Exit stops that animation.
 */
using UnityEngine;

public class UnderFly : MobAction {
	public float underflyForce = 20;
	public float distanceToTowerWhenTurn = 2.0f;

	float _towerPositionX;

    protected override void Awake() {
        _type = MobActionType.UnderFly;
    }

    protected override void Start() {
		base.Start ();

		// The tower's x position is read only once, here.
		_towerPositionX = _creature.target.transform.position.x;
	}

	protected override void CheckEnter() {
		if (!_creature.IsDoingAction (_type)) {
			_creature.ApplyForExecutingMobAction (this, true);
		}
	}





	public override void Execute() {
        if (!IsEnabled)
        {
            return;
        }

		float force = underflyForce * _creature.SpeedFactor;

		Vector2 underflyDir = _creature.direction;
		// Multiplying by mass makes the acceleration underflyForce times SpeedFactor, whatever the
		// mob weighs.
		Vector2 fv = underflyDir * force * _rigidBody.mass;

		_rigidBody.AddRelativeForce (fv);

		// Example: with the tower at x 0, a mob at 1.5 keeps its heading, while one at -2.5 turns
		// back toward the tower.
		if (Mathf.Abs (_towerPositionX - transform.position.x) > distanceToTowerWhenTurn) {
			_creature.FaceTheTower ();
		}
    }



	public override void Enter() {
		//直接冲向防御塔
		_creature.FaceTheTower();

		//播走路动画

		_creature.AnimStartWalk ();

	}

	public override void Exit() {
		_creature.AnimStopWalk ();
	}






}
