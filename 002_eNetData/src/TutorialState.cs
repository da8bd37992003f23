/// <summary>
/// Tutorial progress with None 0 as default, then InProgress, Finished, Skipped 1 to 3.
/// </summary>
public enum TutorialState
{
	None,
	InProgress,
	Finished,
	Skipped,
}
