/*
 * Infernal attack: one second into the cast, it spawns a ball at the top of the view, 2 units
 * right of the player. The ball gets the knockback, stun and radius values and is aimed at the
 * player's x at the boss's height.
 */
using UnityEngine;

public class BossActionInfernal : BossAction
{
    const float SPELL_ANIM_TIME = 1.0f;
    const float START_OFFSET_X = 2f;

    public GameObject ballPrefab;
    public float bounceSpeed;
    public float stunTime;
    public float strikeRadiusX;

    float _strikeRadius;

    void Start()
    {
        base.Start();
        _strikeRadius = gameObject.GetComponent<Collider2D>().bounds.extents.x * strikeRadiusX;
    }

    public override void CastSpell()
    {
        Invoke("DoCreateBall", SPELL_ANIM_TIME);
    }

    void DoCreateBall()
    {
        float x = BattleController.instance.player.transform.position.x;
        float y = gameObject.transform.position.y;

        // Screen point (0, Screen.height) is the top-left corner; only its y is kept, since x and
        // z are overwritten below.
        Vector3 startupPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height));
        startupPoint.x = x + START_OFFSET_X;
        startupPoint.z = Z.Effect;

        GameObject ball = Instantiate(ballPrefab, startupPoint, Quaternion.identity);
        ball.GetComponentInChildren<ParticleScaler>().particleScale = 1.5f;

        var spell = ball.GetComponent<SpellInfernalBall>();
        spell.bounceSpeed = bounceSpeed;
        spell.strikeRadius = _strikeRadius;
        spell.stunTime = stunTime;
        spell.targetPos = new Vector2(x, y);

        OnCastDone();
    }

    public override void Exit()
    {
        // Stops a ball that has not spawned yet when the action ends early.
        CancelInvoke();
        base.Exit();
    }
}
