/*
 * Ball that explodes on its first collision of any kind. If it hit a Hero-tagged object, that
 * object gets a SlowDownBuff with the rate and duration set by the spider queen that spawned the
 * ball.
 */
using UnityEngine;

public class SpellSpiderBall : MonoBehaviour {

	#region attributes

	public GameObject		explosionPrefab		= null;
    public float			slowDuration		= 0;
    public float			slowRate			= 0;

	#endregion

	void Start () {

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
        else
        {
            // Any other collision still destroys the ball, with no buff applied.
            Explode(null);
        }
    }

    void Explode(GameObject target)
    {      
        ParticleHelper.instance.Show(explosionPrefab, transform.position, 1);        

        Destroy(gameObject);

        if (target != null)
        {
            BuffManager buffManager = target.GetComponent<BuffManager>();
            // slowRate is passed in as the speed factor.
            buffManager.AddBuff(new SlowDownBuff(slowRate, slowDuration));
        }
    }
}
