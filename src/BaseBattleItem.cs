/*
 * Base behaviour for battle pickup items that are reused from a pool. OnEnable restores physics,
 * full opacity and the lifetime countdown each time the item is enabled. Update counts the
 * lifetime down, dims the sprite near the end and hands the object back to BattleItemGenerator
 * when time runs out. Touching the object named Hero calls the OnGetCollected hook once the
 * pre-collect delay is over. CommonFly stops the countdown, turns physics off, reparents the item
 * to the shared UI holder and moves it each frame before calling UpdateData and removing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseBattleItem : MonoBehaviour
{

    protected static Vector2 commonExitPoint    = new Vector2(-550, 1000);

    public Vector2 FlyDestination { get; set; }

    public float SelfDestroyTime            = 4.0f;


    protected float preCollectableTime;
    protected bool stopCheckSuicide     = false;
    

    /// <summary>
    /// Static and shared by every item; the first Awake that finds it null looks it up by tag.
    /// </summary>
    protected static GameObject _uiParent   = null;
    private Rigidbody2D         _rigidBody  = null;
    private Collider2D          _collider   = null;

    private float               _disappearDuration;
    private float               _selfDestroyTime;

    private void Awake ()
    {
        _rigidBody = gameObject.GetComponent<Rigidbody2D>();
        _collider  = gameObject.GetComponent<Collider2D>();

        if (_uiParent == null)
        {
            _uiParent = GameObject.FindGameObjectWithTag("UIBattleItemHolder");
        }
    }
    protected virtual void OnEnable()
    {
        // Starting at -1 lets collisions count at once; collection is blocked only while this
        // value is positive.
        preCollectableTime = -1.0f;
        stopCheckSuicide = false;
        // The fade window is the last 20% of the lifetime. With SelfDestroyTime 4.0 it is 4.0 -
        // 3.2 = 0.8, so the sprite dims when fewer than 0.8 seconds remain.
        _disappearDuration = SelfDestroyTime - SelfDestroyTime * 0.8f;
        _selfDestroyTime = SelfDestroyTime;
        _rigidBody.isKinematic = false;
        _collider.enabled = true;
        SpriteRenderer render = gameObject.GetComponentInChildren<SpriteRenderer>();
        render.color = new Color(render.color.r, render.color.g, render.color.b, 1);
    }
    protected virtual void Start()
    {
        // Start runs once per object, unlike OnEnable, so the 0.2 raise of the collider is not
        // repeated when a pooled item is enabled again.
        Vector2 off = _collider.offset;
        off.y += 0.2f;
        _collider.offset = off;
    }
    protected virtual void Update()
    {
        if (stopCheckSuicide)
            return;

        preCollectableTime  -= Time.deltaTime;
        _selfDestroyTime     -= Time.deltaTime;
        if (_selfDestroyTime < 0)
        {
            SelfDestroy();
        }
        else if (_selfDestroyTime < _disappearDuration)
        {
            DoDisappearAnim();
            // Setting -1 makes the fade fire only once, because the remaining time is never below
            // -1 in this branch.
            _disappearDuration = -1;
        }
    }

    protected virtual void OnCollisionEnter2D(Collision2D col)
    {
        if (preCollectableTime > 0)
            return;
        
        if (col.gameObject.name == "Hero")
            OnGetCollected();
    }
    protected virtual void SelfDestroy()
    {
        BattleItemGenerator.Instance.RemoveBattleItem(gameObject);
    }
    protected virtual void OnGetCollected()
    { }
    protected virtual void UpdateData()
    { }
    public virtual void AutoCollect() { }

    protected void DisablePhysics()
    {
        _rigidBody.isKinematic = true;
        _collider.enabled = false;
    }

    public void RemoveSelf()
    {
        BattleItemGenerator.Instance.RemoveBattleItem(gameObject);
    }

    public void RemoveSelf(float delay)
    {
        Invoke("RemoveSelf", delay);
    }

    private void DoDisappearAnim()
    {
        SpriteRenderer render = gameObject.GetComponentInChildren<SpriteRenderer>();
        render.color = new Color(render.color.r, render.color.g, render.color.b, 0.2f);
    }

    protected void CommonFly(Vector2 dest, float maxSpeed, bool lateUpdateData)
    {
        // Stops the lifetime countdown so the item is not removed mid-flight; after reparenting,
        // dest is read in the UI holder's local space.
        stopCheckSuicide        = true;
        DisablePhysics();
        transform.SetParent(_uiParent.transform);
        StartCoroutine(DoCommonFly(dest, maxSpeed, lateUpdateData));
    }

    private IEnumerator DoCommonFly(Vector2 dest, float maxSpeed, bool lateUpdateData)
    {
        float minSpeed              = 0.9f;
        float distanceToBeginSlow   = maxSpeed;

        if (!lateUpdateData)
        {
            UpdateData();
        }
        while (true)
        {
            float distance      = Vector2.Distance(transform.localPosition, dest);
            if (distance < 1)
            {
                break;
            }
            // Lerp clamps its factor, so beyond maxSpeed units the step is maxSpeed per frame, and
            // nearer the target it shrinks toward 0.9. For example, maxSpeed 30 at distance 15
            // gives 0.9 + 29.1 * 0.5 = 15.45. Steps are per frame, not scaled by deltaTime.
            float speed         = Mathf.Lerp(minSpeed, maxSpeed, distance / distanceToBeginSlow);
            Vector2 distMoved   = (dest - (Vector2)transform.localPosition).normalized * speed;
            transform.localPosition += new Vector3(distMoved.x, distMoved.y, 0);
            yield return null;
        }

        // With lateUpdateData the data hook runs only after arrival; otherwise it ran before the
        // first step.
        if (lateUpdateData)
        {
            UpdateData();
        }
        RemoveSelf();
    }
}
