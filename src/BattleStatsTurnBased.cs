/// <summary>
/// Holds turn-based battle state; Reset, also run by the constructor, grants one resurrection and
/// clears the chest and re-stone flags.
/// </summary>
public class BattleStatsTurnBased
{
	public int resurrectTimes;
	public bool chestCollect;
	public bool reStoneCollect;

	public BattleStatsTurnBased()
	{
		Reset ();
	}

	public void Reset()
	{
		resurrectTimes = 1;
		chestCollect = false;
		reStoneCollect = false;
	}
}
