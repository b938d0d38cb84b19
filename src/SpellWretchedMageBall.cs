/*
 * Freezing ball dropped by the wretched mage. Touching a Hero-tagged object freezes it for
 * freezeTime, and a ball that touches nothing explodes harmlessly after lifetime. The spawner sets
 * lifetime right after Instantiate, before Start runs and schedules the timeout.
 */
using UnityEngine;

public class SpellWretchedMageBall : MonoBehaviour {

	#region attributes

	public GameObject		explosionPrefab		= null;
	public float			lifetime			= 0;
	public float			freezeTime			= 0;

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

        Destroy(gameObject);

        if (target != null)
        {
            BuffManager buffManager = target.GetComponent<BuffManager>();
            // No start or end damage is given, so this freeze deals no damage.
            buffManager.AddBuff(new FrozenBuff(freezeTime));
        }
    }

    void Vanish()
    {
        Explode(null);
    }
}
