/*
 * Blade master attack: 1.3 s into the cast, one strike hits the hero found along the boss's facing
 * direction within range. The hero is slowed and knocked back, and an explosion effect is shown
 * before the cast ends.
 */
using UnityEngine;

public class BossActionBladeMaster : BossAction
{
    const float CAST_TIME = 1.3f;

    public UnityEngine.GameObject explodePrefab;
    public float strikeRangeX;
    public float bounceSpeed;
    public float slowRate;
    public float slowDuration;

    float _strikeRange;

    void Start()
    {
        base.Start();
        // The range scales the collider's half-width: extents 1.2 with strikeRangeX 2 gives 2.4.
        _strikeRange = gameObject.GetComponent<UnityEngine.Collider2D>().bounds.extents.x * strikeRangeX;
    }

    public override void CastSpell()
    {
        Invoke("Strike", CAST_TIME);
    }

    public override void Exit()
    {
        // Cancels a pending Strike, so an interrupted cast does not hit after the action exits.
        CancelInvoke();
        base.Exit();
    }

    void Strike()
    {
        var centerX = transform.position.x;
        Hero hero = BattleController.instance.GetHeroAlongDirection(centerX, _creature.direction, _strikeRange);

        if (hero != null)
        {
            var buffManager = hero.GetComponent<BuffManager>();
            buffManager.AddBuff(new SlowDownBuff(slowRate, slowDuration));

            Helper.BounceAway(hero.gameObject, gameObject, 0f, bounceSpeed);
            ParticleHelper.instance.Show(explodePrefab, hero.transform.position, 1.0f);
        }

        OnCastDone();
    }
}
