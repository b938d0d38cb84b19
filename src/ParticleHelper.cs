using UnityEngine;
using System.Collections.Generic;
using MTUnity;

/// <summary>
/// Shows effects from a pool kept per prefab name. An effect returns to the pool once its
/// particle systems have all finished, or when its owner hands it back with PoolParticle.
/// </summary>
public class ParticleHelper : MonoBehaviour
{
    public GameObject effectClick;
    public GameObject effectIce;
    public GameObject effectIceBomb;
    /// <summary>
    /// Shown effects are not checked before this age, because some start their particles a frame
    /// late (CFX_ShurikenThreadFix).
    /// </summary>
    public float minLifeTime = 0.5f;

    private Dictionary<string, List<GameObject>> _pool = new Dictionary<string, List<GameObject>>();
    private List<GameObject> _shown = new List<GameObject>();
    private List<float> _shownTime = new List<float>();

    public static ParticleHelper instance
    {
        get { return SingleObject.Get<ParticleHelper>(); }
    }

    /// <summary>
    /// Places the effect at position in world space, scaled uniformly by scale.
    /// </summary>
    public GameObject Show(GameObject prefab, Vector3 position, float scale)
    {
        if (prefab == null)
        {
            return null;
        }

        GameObject go = null;
        List<GameObject> list;
        if (_pool.TryGetValue(prefab.name, out list))
        {
            // Pooled effects destroyed with a former parent are skipped.
            while (go == null && list.Count > 0)
            {
                go = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }
        if (go == null)
        {
            go = Instantiate(prefab);
            go.name = prefab.name;
        }

        go.transform.SetParent(null, false);
        go.transform.position = position;
        go.transform.localScale = Vector3.one * scale;
        go.SetActive(true);

        _shown.Add(go);
        _shownTime.Add(Time.time);
        return go;
    }

    public void PoolParticle(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        int index = _shown.IndexOf(go);
        if (index < 0)
        {
            // Already back in the pool.
            return;
        }
        _shown.RemoveAt(index);
        _shownTime.RemoveAt(index);

        go.SetActive(false);
        go.transform.SetParent(transform, false);

        List<GameObject> list;
        if (!_pool.TryGetValue(go.name, out list))
        {
            list = new List<GameObject>();
            _pool.Add(go.name, list);
        }
        list.Add(go);
    }

    void Update()
    {
        for (int i = _shown.Count - 1; i >= 0; i--)
        {
            GameObject go = _shown[i];
            if (go == null)
            {
                _shown.RemoveAt(i);
                _shownTime.RemoveAt(i);
            }
            else if (Time.time - _shownTime[i] >= minLifeTime && !IsPlaying(go))
            {
                PoolParticle(go);
            }
        }
    }

    static bool IsPlaying(GameObject go)
    {
        ParticleSystem[] systems = go.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < systems.Length; i++)
        {
            if (systems[i].IsAlive(true))
            {
                return true;
            }
        }
        return false;
    }
}
