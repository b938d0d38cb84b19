/// <summary>
/// The player's side, each levelled up with coins.
/// </summary>
public enum AllyType {
	Hero,
	Tower,
	Fairy
}
