/// <summary>
/// Kind of a buff; a BuffManager holds at most one buff of each kind.
/// </summary>
public enum BuffType {
	SlowDown,
	Gravity,
	DoT,
	Float,
	Stun,
	Frozen,
	HolePower
}
