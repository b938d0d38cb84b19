/// <summary>
/// Told once whether the in-app purchase it started succeeded.
/// </summary>
public interface MTSoomlaStoreIAPListener {
	void OnMarketPurchaseFinished(bool success);
}
