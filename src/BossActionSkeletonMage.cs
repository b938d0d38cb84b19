/*
 * Skeleton mage attack: 1.5 s into the cast, it drops one ball from above the top of the view at a
 * random stage x. The ball gets the configured lifetime and bounce speed.
 */
using UnityEngine;

public class BossActionSkeletonMage : BossAction
{
    const float CAST_TIME = 1.5f;

    public GameObject ballPrefab;
    public float ballLifeTime;
    public float ballBounceSpeed;

    void Start()
    {
        base.Start();
    }

    public override void CastSpell()
    {
        Invoke("CreateBall", CAST_TIME);
    }

    public override void Exit()
    {
        CancelInvoke();
        base.Exit();
    }

    private void CreateBall()
    {
        GameObject ball = Instantiate(ballPrefab);
        var spell = ball.GetComponent<SpellSkeletonMageBall>();
        spell.lifetime = ballLifeTime;
        spell.bounceSpeed = ballBounceSpeed;

        Vector3 startupPoint = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height));
        // Lifted by the ball's collider height above the view's top edge.
        startupPoint.y += ball.GetComponent<Collider2D>().bounds.size.y;
        startupPoint.x = Helper.RandomPositionXOnStage();
        startupPoint.z = Z.Effect;
        ball.transform.position = startupPoint;

        OnCastDone();
    }
}
