/*
 * Works as a static event hub keyed by UIDataProp. Views register callbacks with AddListener, and
 * OnPropChange passes the new value, boxed as object, to every callback registered for that
 * property. The static dictionary keeps each callback until RemoveListener is called, so views
 * pair AddListener in Start with RemoveListener in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public enum UIDataProp {
    Level,
    Coin,
    Diamond,
    AssignablePoint,
    CurrentLife,
    MaxLevelPassed,
    HeroXP,
    HeroLevel,
    ChestCount,
    WeaponPieces,
    CurrentWeaponType,
    DailyDiamond,
    Bgm,
    HeroSkillLevel,
    TowerLevel,
    FairyLevel,
}
    
public delegate void UIBindingCallback(object value);

public class UIData
{
    private static Dictionary<UIDataProp, UIBindingCallback> _callbacks;

    public static void AddListener(UIDataProp prop, UIBindingCallback callback)
    {
        if (_callbacks == null)
        {
            _callbacks = new Dictionary<UIDataProp, UIBindingCallback>();
        }
        if (_callbacks.ContainsKey(prop))
        {
            // The delegates are combined, so adding the same callback twice makes it run twice on
            // each change.
            _callbacks[prop] += callback;
        }
        else
        {
            _callbacks[prop] = callback;
        }
    }

    public static void RemoveListener(UIDataProp prop, UIBindingCallback callback)
    {
        if (_callbacks == null)
        {
            return;
        }
        if (_callbacks.ContainsKey(prop))
        {
            // Removing the last callback leaves the key mapped to null. OnPropChange checks for
            // that null before invoking.
            _callbacks[prop] -= callback;
        }
    }

    public static void OnPropChange(UIDataProp prop, object value)
    {
        if (_callbacks == null)
        {
            _callbacks = new Dictionary<UIDataProp, UIBindingCallback>();
        }
        // If a property has no listeners, the change is ignored.
        if (_callbacks.ContainsKey(prop) && _callbacks[prop] != null)
        {
            _callbacks[prop](value);
        }
    }
}
