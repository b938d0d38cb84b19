/// <summary>
/// Holds the coin, diamond and weapon-piece counts collected in one battle; Reset, which the
/// constructor also runs, sets them to zero.
/// </summary>
public class BattleStats
{
	public ulong coinCollect;
	public int diamondCollect;
	public ulong weaponPieceCollect;


	public BattleStats()
	{
		Reset ();
	}

	public void Reset()
	{
		coinCollect = 0;
		diamondCollect = 0;
		weaponPieceCollect = 0;
	}
}
