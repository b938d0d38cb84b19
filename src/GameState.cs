/// <summary>
/// State of a battle, from its preparation to its end.
/// </summary>
public enum GameState {
	Prepare,
	Running,
	Pause,
	Finished
}
