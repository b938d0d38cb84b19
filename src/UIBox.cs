/*
 * Manages panels that are children of a scene object named TopUI. Get<T> finds the child whose
 * name equals the text of typeof(T).ToString() and caches its T component per type. Show first
 * calls AddBg and AddCollider when modal is true, then activates the panel. Close only deactivates
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBox : MonoBehaviour {
    protected BoxCollider2D _collider;
    protected Image _bg;
    static private GameObject _topUI;
    /// <summary>
    /// Holds one entry per panel type. It is created on the first Get call and shared by all UIBox
    /// subclasses.
    /// </summary>
    private static Dictionary<System.Type, MonoBehaviour> _boxes = null;
    public static T Get<T>() where T : UIBox
    {
        // The TopUI lookup runs only while the cached reference is null, which includes after the
        // object has been destroyed.
        if (_topUI == null) {
            _topUI = GameObject.Find ("TopUI");
        }

        if (_boxes == null) {
            _boxes = new Dictionary<System.Type, MonoBehaviour>();
        }

        System.Type t = typeof(T);
        // Unity's overloaded == treats a destroyed component as null, so a stale entry is found
        // again instead of being returned.
        if (!_boxes.ContainsKey (t) || _boxes [t] == null) {
            GameObject box = _topUI.transform.Find(typeof(T).ToString()).gameObject;
            _boxes [t] = box.GetComponent<T>();
        }

        return _boxes [t] as T;
    }

    private void AddCollider() {
        var size = (this.transform as RectTransform).rect;
        Debug.Log ("ModalWindow:: size: w=" + size.width + ", h=" + size.height);
        _collider = this.gameObject.GetComponent<BoxCollider2D> ();
        if (_collider == null) {
            _collider = this.gameObject.AddComponent<BoxCollider2D>();
            // Only a newly added collider is made a trigger. An existing collider keeps its own
            // settings apart from its size.
            _collider.isTrigger = true;
        }
        // The size is set again on every modal Show, so a panel whose rect has changed gets a
        // matching collider.
        _collider.size = new Vector2 (size.width, size.height);
    }

    private void AddBg() {
        _bg = this.gameObject.GetComponent<Image> ();
        if (_bg == null) {
            _bg = this.gameObject.AddComponent<Image>();
            // The translucent black color is applied only to a newly added Image. An existing
            // Image keeps its color.
            _bg.color = new Color (0f, 0f, 0f, 0.6f);
        }

        RectTransform rect = _bg.rectTransform;
        // These zero offsets with anchors from 0 to 1 stretch the rect to fill its parent exactly.
        rect.anchorMin = new Vector2 (0f, 0f);
        rect.anchorMax = new Vector2 (1f, 1f);
        rect.offsetMin = new Vector2 (0f, 0f);
        rect.offsetMax = new Vector2 (0f, 0f);
    }

    public virtual void Show(bool modal = true) {
        if (modal) {
            AddBg ();
            AddCollider ();
        }
        this.gameObject.SetActive(true);
    }

    public virtual void Close() {
		this.gameObject.SetActive(false);
	}
}
