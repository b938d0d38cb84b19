/// <summary>
/// Told when ServerTime gets a valid server time.
/// </summary>
public interface ServerTimeEventHandle {
	void ValueableChange(bool valueable);
}
