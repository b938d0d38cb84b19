/*
 * Boss spell that spits a volley of slowing balls from a fixed mouth point one second after the
 * cast starts, then reports the cast finished half a second later. CastSpell only schedules
 * SpitBalls. SpitBalls spawns and launches the balls and schedules OnCastDone, and Exit cancels
 * whatever is still pending.
 */
using UnityEngine;

public class BossActionSpiderQueen : BossAction {

	#region fields

	const float SPELL_ANIM_TIME = 1.0f;
	const float POST_ANIM_TIME = 0.5f;

	public GameObject		ballPrefab			= null;
	public Transform		spitPosition		= null;
	public int				ballAmount			= 0;
	public float			spitAngle			= 0;
	public float 			spitSpeed			= 0;

	public float		slowDuration		= 2;
	public float		slowRate			= 0.25f;


	#endregion

	void Start () {
		base.Start();
	}

	#region public

	public override void CastSpell() {
		Invoke("SpitBalls", SPELL_ANIM_TIME);
	}

    #endregion

    void SpitBalls()
    {
        Vector3 spitPos = spitPosition.position;
		// Launch direction comes from spitAngle in radians. The x part is multiplied by the
		// creature's facing, so the volley goes the way the boss looks.
		Vector2 spit	= new Vector2(_creature.direction.x * Mathf.Cos(spitAngle), Mathf.Sin(spitAngle));

        for (int i = 0; i < ballAmount; i++)
        {
            GameObject ball = Instantiate(ballPrefab, spitPos, Quaternion.identity);
            SpellSpiderBall ballScript = ball.GetComponent<SpellSpiderBall>();
            ballScript.slowDuration = slowDuration;
            ballScript.slowRate = slowRate;
            
            Rigidbody2D rigidBody = ball.GetComponent<Rigidbody2D>();
            // Scaling the impulse by mass gives each ball the same velocity change whatever its
            // mass. The (i - 0.5) factor spreads the balls: with three balls the factors are -0.5,
            // 0.5 and 1.5 times spitSpeed, so the first ball flies the opposite way.
            rigidBody.AddForce(spit * spitSpeed * (i - 0.5f) * rigidBody.mass, ForceMode2D.Impulse);
        }

        Invoke("OnCastDone", POST_ANIM_TIME);
    }

    #region overrides

    public override void Exit() {
        // Cancels a pending SpitBalls or OnCastDone so neither fires after the action is left.
        CancelInvoke();
        base.Exit();
    }

	#endregion
}
