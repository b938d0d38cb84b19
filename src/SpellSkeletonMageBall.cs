/*
 * Ball that explodes either on touching a Hero-tagged object, knocking that object back, or by
 * itself after lifetime. Both paths go through Explode, which shows the effect and destroys the
 * ball.
 */
using UnityEngine;

public class SpellSkeletonMageBall : MonoBehaviour {

	#region attributes

	public GameObject		explosionPrefab		= null;
	public float			lifetime			= 0;
	public float			bounceSpeed			= 0;

	#endregion

	void Start () {
        Invoke("Vanish", lifetime);
    }

    void Update() 
    {
	
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Hero")
        {
            Explode(collision.gameObject);
        }
    }

    void Explode(GameObject target)
    {      
        ParticleHelper.instance.Show(explosionPrefab, transform.position, 1);        

        // Destroy takes effect at the end of the frame, so gameObject can still be used as the
        // bounce source below.
        Destroy(gameObject);

        if (target != null)
        {
            Helper.BounceAway(target, this.gameObject, 0, bounceSpeed);        
        }
    }

    void Vanish()
    {
        // A ball that times out explodes without a target.
        Explode(null);
    }
}
