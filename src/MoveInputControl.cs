using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects taps that are not on a UI button as attack inputs. A tap waits up to keepTime for
/// its turn, so one that comes just before the interval has passed still counts.
/// </summary>
public class MoveInputControl : MonoBehaviour
{
    /// <summary>
    /// Least time between two accepted taps.
    /// </summary>
    public float interval = 0.1f;
    public float keepTime = 0.2f;

    private List<MoveInputItem> _items = new List<MoveInputItem>();
    private int _order;
    private float _lastAcceptTime = float.MinValue;

    /// <summary>
    /// Taps are timed in unscaled time, so those made while the battle is paused run out too.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                AddItem(touch.position);
            }
        }
        if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
        {
            AddItem(Input.mousePosition);
        }
    }

    void AddItem(Vector2 position)
    {
        if (Helper.isPositionInUI(position))
        {
            return;
        }
        MoveInputItem item = new MoveInputItem();
        item.Position = position;
        item.Time = Time.unscaledTime;
        item.Order = ++_order;
        item.Active = true;
        _items.Add(item);
    }

    /// <summary>
    /// The latest tap still waiting; an inactive item when there is none.
    /// </summary>
    public MoveInputItem getMaxActiveOrderItem()
    {
        float now = Time.unscaledTime;
        _items.RemoveAll(item => now - item.Time > keepTime);

        MoveInputItem result = new MoveInputItem();
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].Active && _items[i].Order > result.Order)
            {
                result = _items[i];
            }
        }
        return result;
    }

    /// <summary>
    /// Accepts the tap when the interval since the last accepted one has passed. An accepted tap
    /// is used up along with every older one, and item is marked inactive.
    /// </summary>
    public bool CheckItemInterval(ref MoveInputItem item)
    {
        if (!item.Active)
        {
            return false;
        }
        float now = Time.unscaledTime;
        if (now - _lastAcceptTime < interval)
        {
            return false;
        }
        _lastAcceptTime = now;
        int order = item.Order;
        _items.RemoveAll(i => i.Order <= order);
        item.Active = false;
        return true;
    }

    public void Reset()
    {
        _items.Clear();
        _lastAcceptTime = float.MinValue;
    }
}
