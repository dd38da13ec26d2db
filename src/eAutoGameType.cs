/// <summary>
/// The auto-play modes of the debug tool AutoGameManager (it cycles the first three); NONE is the plain game.
/// </summary>
public enum eAutoGameType
{
	AUTO_OFF,
	SEMI_AUTO,
	FULL_AUTO,
	NONE = AUTO_OFF,
}
