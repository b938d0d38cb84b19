/// <summary>
/// Records one battle for tracking. Reset sets challengeResult to -1, drops stats, zeroes the
/// counters and allocates one skill-use counter for each HeroSkillType value below Count.
/// </summary>
public class BattleTrackInfo {

	public int challengeResult;
	public int wave;
	public BattleStats stats;
	public int useStone;
	public int heroSkillUsedNum;
	public int[] skillsUsedNum;

	public BattleTrackInfo () {
		Reset ();
	}

	public void Reset () {
		challengeResult = -1;
		wave = 0;
		stats = null;
		useStone = 0;
		heroSkillUsedNum = 0;
		skillsUsedNum = new int[(int)HeroSkillType.Count];
	}
}
