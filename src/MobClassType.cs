/// <summary>
/// Class of a mob; the drop tables hold one entry per class, indexed by the value.
/// </summary>
public enum MobClassType {
	Mob,
	Elite,
	Boss
}
