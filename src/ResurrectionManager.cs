using UnityEngine;
using MTUnity;

/// <summary>
/// Decides in which turn a resurrection stone falls, and when within that battle. A turn is one
/// challenge of a level, begun by spending a heart; replays within it stay in the same turn. The
/// stone falls once every minTurnGap to maxTurnGap turns, and a resurrection puts the next one
/// that far after the current turn.
/// </summary>
public class ResurrectionManager : MonoBehaviour
{
    public int minTurnGap = 1;
    public int maxTurnGap = 3;
    /// <summary>
    /// Seconds after the battle starts at which the stone falls.
    /// </summary>
    public Section generateTime = new Section { min = 10f, max = 40f };

    private int _currentTurn;
    private int _turnToGenerateStone;

    public static ResurrectionManager Instance
    {
        get { return SingleObject.Get<ResurrectionManager>(); }
    }

    public int CurrentTurn
    {
        get { return _currentTurn; }
    }

    public int TurnToGenerateStone
    {
        get { return _turnToGenerateStone; }
    }

    void Awake()
    {
        _currentTurn = 0;
        ScheduleAfter(0);
    }

    /// <summary>
    /// Called when a challenge begins. A stone turn that has passed without a resurrection is
    /// followed by the next one, counted from it.
    /// </summary>
    public void UpdateChallengeTurn()
    {
        _currentTurn++;
        if (_currentTurn > _turnToGenerateStone)
        {
            ScheduleAfter(_turnToGenerateStone);
        }
    }

    /// <summary>
    /// Called after a resurrection: no further stone falls in this turn.
    /// </summary>
    public void UpdateGenerateTurn()
    {
        ScheduleAfter(_currentTurn);
    }

    public bool WillGenerateStoneInThisTurn()
    {
        return _currentTurn == _turnToGenerateStone;
    }

    public float GetGenerateTime()
    {
        return generateTime.randomValue;
    }

    void ScheduleAfter(int turn)
    {
        int minGap = Mathf.Max(1, minTurnGap);
        _turnToGenerateStone = turn + Random.Range(minGap, Mathf.Max(minGap, maxTurnGap) + 1);
    }
}
