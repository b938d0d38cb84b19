using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders for the scene: plain objects, UI rects in screen pixels (positions are local to the
/// parent's centre), texts and buttons wired by persistent calls. Art is a blank placeholder.
/// </summary>
public static class Ui
{
    public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Obj(name, parent != null ? parent.transform : null, x, y);
    }

    /// <summary>A child with a SpriteRenderer, the placeholder of a sprite.</summary>
    public static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    public static GameObject Rect(string name, GameObject parent, float x, float y, float w, float h, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        RectTransform rt = (RectTransform)go.transform;
        rt.sizeDelta = new Vector2(w, h);
        rt.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>A full-screen layer of its parent.</summary>
    public static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        return Rect(name, parent, 0, 0, 1080, 1920, active);
    }

    /// <summary>A screen-space canvas covering the 1080x1920 screen.</summary>
    public static GameObject Canvas(string name, GameObject parent, int order)
    {
        GameObject go = Rect(name, parent, 540, 960, 1080, 1920);
        if (parent != null)
        {
            go.transform.position = new Vector3(540, 960, 0);
        }
        Canvas c = go.AddComponent<Canvas>();
        c.renderMode = RenderMode.ScreenSpaceOverlay;
        c.sortingOrder = order;
        return go;
    }

    /// <summary>A text. A caption written as a key of the language sheet (keys hold a dot) gets its text
    /// from the sheet by a UIBindingLang; symbols and texts the game's scripts set stay as written.</summary>
    public static Text Label(string name, GameObject parent, float x, float y, string text = "")
    {
        GameObject go = Rect(name, parent, x, y, 400, 60);
        Text t = go.AddComponent<Text>();
        bool key = text.Contains(".");
        t.text = key ? "" : text;
        t.raycastTarget = false;
        if (key)
        {
            go.AddComponent<UIBindingLang>().key = text;
        }
        return t;
    }

    public static Image Img(string name, GameObject parent, float x, float y, float w, float h, bool active = true)
    {
        GameObject go = Rect(name, parent, x, y, w, h, active);
        Image i = go.AddComponent<Image>();
        i.raycastTarget = false;
        return i;
    }

    /// <summary>A button calling target.method() on click, with an optional caption (a Label: a sheet key or a symbol).</summary>
    public static Button Btn(string name, GameObject parent, float x, float y, MonoBehaviour target, string method, string caption = null, float w = 240, float h = 120)
    {
        GameObject go = Rect(name, parent, x, y, w, h);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (target != null)
        {
            PersistentCall call = go.AddComponent<PersistentCall>();
            call.target = target;
            call.method = method;
        }
        if (caption != null)
        {
            Label("Text", go, 0, 0, caption);
        }
        return b;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static Section Sec(float min, float max)
    {
        Section s = new Section();
        s.min = min;
        s.max = max;
        return s;
    }

    public static CdController Cd(float length)
    {
        CdController cd = new CdController();
        cd.timeLength = length;
        return cd;
    }

    /// <summary>A UI prefab: a RectTransform object kept under a prefab root, so it gets no messages
    /// and copies of it are UI objects.</summary>
    public static GameObject UiPrefab(string name, float w, float h)
    {
        return Rect(name, Engine.NewPrefab(name + "Prefab"), 0, 0, w, h);
    }

    /// <summary>A prefab effect: a particle system that removes itself.</summary>
    public static GameObject Effect(string name, float life = 1f)
    {
        GameObject go = Engine.NewPrefab(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<SelfDestruct>().time = life;
        return go;
    }

    public static GameObject[] Array(int n, Func<int, GameObject> make)
    {
        GameObject[] a = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            a[i] = make(i);
        }
        return a;
    }
}
