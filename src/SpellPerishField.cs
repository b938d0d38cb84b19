/*
 * Temporary field that destroys itself after duration and makes any Hero-tagged object entering it
 * float.
 */
using UnityEngine;

public class SpellPerishField : MonoBehaviour {

	#region attributes

	public float	duration			= 0;

    Collider2D  _collider;

	#endregion

	void Start () {
        gameObject.AddComponent<SelfDestruct>();
        GetComponent<SelfDestruct>().time = duration;
        _collider = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            BuffManager buffManager = collider.gameObject.GetComponent<BuffManager>();
            // The float has height 3 and is tied to this field's collider, so it ends once the
            // hero stops touching the field.
            buffManager.AddBuff(new FloatBuff(3, _collider));
        }
    }
}
