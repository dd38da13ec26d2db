/// <summary>
/// The state a step button shows: cleared, playable or not yet reached.
/// </summary>
public enum eBtnStepState
{
	COMPLETE,
	OPEN,
	LOCK,
}
