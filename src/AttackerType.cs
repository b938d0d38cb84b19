/// <summary>
/// Who deals an attack: the hero.
/// </summary>
public enum AttackerType {
	Hero
}
