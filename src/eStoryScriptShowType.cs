/// <summary>
/// When a story is shown: entering a licence for the first time or again, after clearing a
/// stage, or at the start of a stage game.
/// </summary>
public enum eStoryScriptShowType
{
	FIRST_VISIT_LICENSE,
	VISIT_LICENSE,
	CLEAR_GAME,
	FIRST_START_GAME,
	START_GAME,
}
