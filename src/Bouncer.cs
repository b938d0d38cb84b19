/*
 * Knocks its parent object upward when a collider on an object named Hero enters this trigger.
 */
using UnityEngine;

public class Bouncer : MonoBehaviour
{
    private const float SPEED = 50;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name == "Hero")
        {
            BounceOff();
        }
    }

    void BounceOff()
    {
        GameObject owner = this.transform.parent.gameObject;
        Rigidbody2D rb2d = owner.GetComponent<Rigidbody2D>();
        // The impulse has a random x in [-1, 1] and a y of 1, times SPEED and mass. The parent's
        // velocity therefore changes by up to 50 sideways and by exactly 50 upward.
        Vector2 force = new Vector2(UnityEngine.Random.Range(-1f, 1f), 1) * SPEED * rb2d.mass;
        rb2d.AddForce(force, ForceMode2D.Impulse);
    }
}
