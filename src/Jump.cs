/*
 * Makes the mob jump at random intervals. While no jump is running, each Update checks the clock
 * and asks the creature to start the jump once the scheduled time has passed. Enter then adds an
 * impulse at a random angle. The jump ends once the mob is grounded or has almost no vertical
 * velocity.
 */
using UnityEngine;

public class Jump : MobAction {
	public Section jumpInterval;
	public float jumpForce; 
	public Section jumpAngle;

	float _nextJumpTime;

    protected override void Awake() {
        _type = MobActionType.Jump;
	}

    protected override void Start()
    {
        base.Start();

        DetermineNextJump();
    }

    protected override void CheckEnter() {
        // check if jump condition is fomed
        if (Time.time >= _nextJumpTime) {
            // tell the mob involding jump
            _creature.ApplyForExecutingMobAction(this, true);

            // The next jump is scheduled whatever the creature does with the request, so a jump
            // that does not start still waits a full new interval.
            DetermineNextJump();
        }
    }

    protected override void CheckExit()
    {
        // jump ends when mob rest on grounded
        if (_creature.IsGrounded() || _creature.HasAlmostNoVelocityY()) {
            StopAndClear();
        }
    }

    public override void Enter()
    {
        DoJump();
    }

	void DetermineNextJump() {
		_nextJumpTime = jumpInterval.randomValue + Time.time;
    }

	public void DoJump() {
		Vector2 direction = GetJumpDirection();

        // Scaling by mass makes the impulse change velocity by exactly jumpForce in the chosen
        // direction, whatever the mob weighs.
        float force = jumpForce * _rigidBody.mass;
        _rigidBody.AddForce(force * direction, ForceMode2D.Impulse);
	}

	private Vector2 GetJumpDirection()
	{
		float angle = jumpAngle.randomValue * Mathf.Deg2Rad;
		// The horizontal part takes the facing sign and size from direction.x. At 30° with
		// direction.x = -1 the vector is (-0.87, 0.5).
		return new Vector2(Mathf.Cos(angle) * _creature.direction.x, Mathf.Sin(angle));
	}
}
