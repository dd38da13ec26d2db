/// <summary>
/// The effect sounds the game plays; the names are the clip names.
/// </summary>
public enum eEffectSound
{
	BASIC_BUTTON = 0,
	BUTTON_GAMESTART,
	BUTTON_GAMESTART_SWING,
	SEARCH_PVP,
	BUTTON_GO,
	SHOW_THEME_POPUP,
	MISSION_CLEAR_EF,
	STAGE_ALL_CLEAR,
	BUY_CLUB_MATERIAL_STAR1,
}
