/// <summary>
/// The steps of the character's swing.
/// </summary>
public enum ShotState
{
	SHOT_INCREASING,
	SHOT_DEINCREASING,
	SHOT_PLAY,
	SHOT_CANCEL,
}
