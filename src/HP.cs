using UnityEngine;

/// <summary>
/// Hit points of the tower or a mob. maxHp comes from the prefab, or from Creature.Init for mobs;
/// the optional bar shows what is left.
/// </summary>
public class HP : MonoBehaviour
{
    public float maxHp = 100;
    public ProgressBar bar;

    private float _current;

    public bool alive
    {
        get { return _current > 0; }
    }

    void Awake()
    {
        Reset();
    }

    /// <summary>
    /// Back to full HP.
    /// </summary>
    public void Reset()
    {
        _current = maxHp;
        UpdateBar();
    }

    /// <summary>
    /// HP never goes below 0, and a dead owner takes no more damage.
    /// </summary>
    public void TakeHit(float damage)
    {
        if (!alive)
        {
            return;
        }
        _current = Mathf.Max(0, _current - damage);
        UpdateBar();
    }

    private void UpdateBar()
    {
        if (bar != null)
        {
            bar.progress = maxHp > 0 ? _current / maxHp : 0;
        }
    }
}
