/// <summary>
/// Steps of a rewarded video: clicked, watched to the end, broken off, or failed to load.
/// </summary>
public enum VideoAdAction {
	ClickPlay,
	SuccessPlay,
	BreakPlay,
	FailedPlay
}
