using UnityEngine;
using MTUnity;

/// <summary>
/// Holds the chest collected in battle until the level screen opens it, and carries the chest
/// countdown over to the next battle when a battle ends before the chest falls.
/// </summary>
public class TreasureManager : MonoBehaviour
{
    private TreasureChest _chest;
    /// <summary>
    /// Negative when there is no countdown to carry over.
    /// </summary>
    private float _savedTime = -1f;

    public static TreasureManager Instance
    {
        get { return SingleObject.Get<TreasureManager>(); }
    }

    /// <summary>
    /// The time left from the last battle, or a new time from the drop config.
    /// </summary>
    public float GetNextTreasureGeneTime()
    {
        if (_savedTime >= 0f)
        {
            return _savedTime;
        }
        return Config.Get<BattleItemDropConfig>().treasureDropSection.randomValue;
    }

    public void SaveTimeForNextBattle(float time)
    {
        _savedTime = time;
    }

    public void AddTreasure(TreasureChest chest)
    {
        _chest = chest;
    }

    public bool HasTreasure()
    {
        return _chest != null;
    }

    /// <summary>
    /// The held chest, with its open type and award drawn.
    /// </summary>
    public TreasureChest GetTreasureInited()
    {
        if (_chest != null)
        {
            _chest.Init();
        }
        return _chest;
    }

    public void ClearTreasure()
    {
        _chest = null;
    }
}
