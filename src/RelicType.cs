/// <summary>
/// Kind of a relic. No kind is defined yet; User keeps the relics it holds by key.
/// </summary>
public enum RelicType {
}
