/// <summary>
/// What a mission slot shows.
/// </summary>
public enum eMissionSlotState
{
	EMPTY,
	MISSION,
	ESSENTIAL,
	CHALLENGE,
	COMPLETE_EF,
	ESSENTIAL_COMPLETE_EF,
}
