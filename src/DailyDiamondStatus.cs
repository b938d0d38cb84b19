/// <summary>
/// Daily diamond award: Buy until the pass is bought, then Get when today's award can be claimed
/// and Wait until the next day once it is.
/// </summary>
public enum DailyDiamondStatus {
	Buy,
	Wait,
	Get
}
