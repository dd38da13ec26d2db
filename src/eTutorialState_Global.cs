/// <summary>
/// The tutorials the game can run.
/// </summary>
public enum eTutorialState_Global
{
	NONE = 0,
	CLUB_SKIN_CHANGE_INTRO,
}
