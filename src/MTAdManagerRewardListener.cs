/// <summary>
/// Told once whether the rewarded video it asked for was watched to the end.
/// </summary>
public interface MTAdManagerRewardListener {
	void OnRewardFinished(bool success);
}
