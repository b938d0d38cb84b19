/// <summary>
/// What a buff does to its owner; several buff kinds can share one action, as Stun and Frozen do.
/// </summary>
public enum BuffActionType {
	SlowDown,
	Gravity,
	DoT,
	Float,
	Stun
}
