/// <summary>
/// Network that serves rewarded videos; tracked by name.
/// </summary>
public enum VideoAdSupplierType {
	AppLovin
}
