/*
 * Parks an arrow off-screen, then after showupDelay seconds tracks the target's health-bar point,
 * raised by ExtraPosY.
 */
using UnityEngine;

public class TutorArrow : MonoBehaviour {
    public Creature target;

    public float ExtraPosY { get; set; }

    public float showupDelay;
    private float _startTime;

    private void Start() {
        // Viewport coordinates above 1 lie past the top-right corner, hiding the arrow initially.
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2));
        _startTime = Time.time;

        transform.localScale = Vector3.one;
    }

    private void Update() {
        if (target != null) {
            if (Time.time >= _startTime + showupDelay) {
                // HPBarPos is target-local, so it is converted to world space first.
                var p = target.transform.TransformPoint(target.HPBarPos);
                transform.position = new Vector3(p.x, p.y + ExtraPosY, p.z);
            }
        }
    }
}
