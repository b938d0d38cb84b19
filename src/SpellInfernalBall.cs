/*
 * Projectile that flies to targetPos in FLY_TIME and explodes there. It spawns the explosion,
 * knocks back and stuns the hero if the hero is within strikeRadius of the target x, then destroys
 * itself.
 */
using UnityEngine;
using MTUnity.Actions;

public class SpellInfernalBall : MonoBehaviour {

    private const float FLY_TIME = 0.7f;

    public GameObject   explosionPrefab;
    public float		bounceSpeed				= 0;
    public float		stunTime				= 0;
    public float		strikeRadius				= 0;
    public Vector2      targetPos;


    void Start () {
        this.RunAction(new MTMoveTo(FLY_TIME, targetPos));

        // Uses the same time as the move, so the explosion happens on arrival.
        Invoke("Explode", FLY_TIME);
    }

    void Explode()
    {
        Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        
        // Measured from targetPos.x, so only the horizontal distance to the landing point counts.
        Hero hero = BattleController.instance.GetHeroInRadius(targetPos.x, strikeRadius);
        if (hero != null)
        {
            Helper.BounceAway(hero.gameObject, this.gameObject, 0, bounceSpeed);

            BuffManager bm = hero.GetComponent<BuffManager>();
            bm.AddBuff(new StunBuff(BuffType.Stun, stunTime));
        }

        Destroy(gameObject);
    }
}
