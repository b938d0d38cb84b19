/*
 * Colossus attack: three ground punches on fixed timings. Each punch knocks back and damages every
 * creature within range, the hero included, and shakes the camera.
 */
using UnityEngine;

public class BossActionColossus : BossAction
{
    /// <summary>
    /// PUNCH_TIMES holds one extra value past the punch count, which is the time the cast
    /// finishes.
    /// </summary>
    const int TOTAL_PUNCHES = 3;
    static readonly float[] PUNCH_TIMES = { 0.6f, 1.13f, 1.9f, 3.0f };
    static readonly float[] PUNCH_X = { 1.8f, 0.5f, 0.0f };

    public float punchRangeX;
    public float bounceSpeed;
    public Section mobDamage;
    public GameObject punchEffect;

    float _punchRange;
    int _punchNo;

    void Start()
    {
        base.Start();
        // The punch radius is the collider's half-width times punchRangeX.
        _punchRange = gameObject.GetComponent<UnityEngine.Collider2D>().bounds.extents.x * punchRangeX;
    }

    public override void CastSpell()
    {
        // Counts punches within this cast; the count selects the effect offset from PUNCH_X.
        _punchNo = 0;
        for (int i = 0; i < TOTAL_PUNCHES; ++i)
        {
            // Punches fire at 0.6, 1.13 and 1.9 s, and the cast is marked done at 3.0 s.
            Invoke("DoPunch", PUNCH_TIMES[i]);
        }
        ScheduleCastDone(PUNCH_TIMES[TOTAL_PUNCHES]);
    }

    void DoPunch()
    {
        var mobs = BattleController.instance.GetMobsInRadius(transform.position.x, _punchRange);
        var centerX = transform.position.x;
        Hero hero = BattleController.instance.GetHeroInRadius(centerX, _punchRange);
        if (hero != null)
            mobs.Add(hero.gameObject);
        for (int i = 0; i < mobs.Count; ++i)
        {
            var mob = (UnityEngine.GameObject)mobs[i];
            // The boss lies inside its own radius and is skipped.
            if (mob == gameObject)
                continue;

            // The third argument is a random int from 15 to 59.
            Helper.BounceAway(mob, gameObject, UnityEngine.Random.Range(15, 60), bounceSpeed);
            var creature = mob.GetComponent<Creature>();
            if (creature != null)
            {
                creature.TakeHit(new DamageResultData(mobDamage.randomValue, false), null);
            }
        }

        // Shake camera
        UnityEngine.Camera.main.GetComponent<Shaker>().Shake(0.3f, new Vector2(0.15f, 0.05f));

        // The effect sits ahead of the boss by the punch's offset, mirrored by facing direction:
        // 1.8, then 0.5, then 0.
        Vector3 pos = transform.TransformPoint(_creature.direction.x * PUNCH_X[_punchNo], 0f, 0f);
        ParticleHelper.instance.Show(punchEffect, pos, 1.0f);
        ++_punchNo;
    }

    public override void Exit()
    {
        base.Exit();
        // Cancels any punches and the cast-done call still pending.
        CancelInvoke();
    }
}
