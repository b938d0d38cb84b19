/// <summary>
/// Mob actions. The values index the rows and columns of MobAction's two tables, so the order must
/// follow them: Walk is the row that coexists with nothing, and Stealth the row that coexists with
/// every other action, so a stealthy mob keeps walking. None names no action.
/// </summary>
public enum MobActionType {
	None = -1,
	BossSpellGeneral,
	OnHit,
	Attack,
	SummonMobs,
	FreeFly,
	UnderFly,
	Stealth,
	Jump,
	Walk
}
