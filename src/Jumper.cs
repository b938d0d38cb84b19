/*
 * Makes a creature jump at random intervals while it is grounded and still short of its target.
 * Enable and Start pick the next jump time from jumpInterval. Disable stops Update from acting
 * until Enable runs again.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Creature))]
public class Jumper : MonoBehaviour
{
	public Section jumpInterval;
	public float speed;

    private float _nextJumpTime;

    private bool _enabled;

    public void Disable()
	{
		_enabled = false;
	}

	public void Enable()
	{
		_enabled = true;
        DetermineNextJump();
	}

    private Rigidbody2D _rigidBody;
    private Creature _creature;
    // Use this for initialization
    void Start()
    {
        _rigidBody = GetComponent<Rigidbody2D>();
        _creature = GetComponent<Creature>();
		Enable();
    }

    // Update is called once per frame
    void Update()
    {
        if (!_enabled)
            return;

		if (!_creature.inAir)
		{
            var attacker = GetComponent<Attacker>();
			if (Time.time >= _nextJumpTime)
			{
                // With no Attacker, the creature jumps while targetDistance is above 0; with one,
                // it jumps only while the target is outside attack range. The next time is
                // re-rolled only after a jump.
                if (attacker == null ? 
                    _creature.targetDistance > 0 :
                    !attacker.isTargetInAttackRange)
				{
				    DoJump();
				    DetermineNextJump();
				}
			}
		}
    }

    private void DetermineNextJump()
    {
        _nextJumpTime = jumpInterval.randomValue + Time.time;
    }

    public void DoJump()
    {
        // Forward is scaled by 0.8 against a vertical 1: direction.x 1, speed 5 and mass 2 give an
        // impulse of (8, 10).
        var impulse = new Vector2(0.8f * _creature.direction.x, 1) * speed * _rigidBody.mass;
        _rigidBody.AddForce(impulse, ForceMode2D.Impulse);
    }
}
