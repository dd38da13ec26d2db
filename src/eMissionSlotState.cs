/// <summary>
/// What a mission slot shows.
/// </summary>
public enum eMissionSlotState
{
	EMPTY,
	MISSION,
}
