/// <summary>
/// Who deals an attack: the hero, the tower's missiles or the fairy.
/// </summary>
public enum AttackerType {
	Hero,
	Tower,
	Fairy
}
