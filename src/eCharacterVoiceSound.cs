/// <summary>
/// The character's voice lines.
/// </summary>
public enum eCharacterVoiceSound
{
	MAIN,
	ENTER_1ST,
	ENTER_GOOD,
	ENTER_BAD,
	IDLE_SHOT,
	IDLE_PUTTING,
	IDLE_PUTTING_BIRDIE,
	HOLE_IN_BIRDIE,
	HOLE_IN_PAR,
}
