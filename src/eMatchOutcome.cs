/// <summary>
/// A friendly match game's outcome.
/// </summary>
public enum eMatchOutcome
{
	WIN = 0,
	HOLD,
	LOSE,
}
