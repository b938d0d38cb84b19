/// <summary>
/// Steps of the battle tutorial, in the order they follow each other.
/// </summary>
public enum BattleTutorState {
	Disabled,
	LevelStarted,
	DummyMobSpawned,
	SummonMobSpawned,
	Finished
}
