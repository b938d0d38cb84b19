/*
 * Floating combat label taken from an ObjectPool. Init sets its text, colour and world position
 * and remembers the pool. 1.5 seconds later the label returns itself to that pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatText : MonoBehaviour
{
    public Text             text;

    ObjectPool              holder;

    public void Init(Vector3 gamePos, string text, Color color, ObjectPool pool)
    {
        this.text.text = text;
        this.text.color = color;
        transform.position = gamePos;
        holder = pool;

        // auto remove
        Invoke("RemoveSelf", 1.5f);
    }

    void RemoveSelf()
    {
        // The label is handed back to the pool for reuse rather than destroyed. Init must have run
        // first so that holder is set.
        holder.PoolObject(gameObject);
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
