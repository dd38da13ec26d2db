/// <summary>
/// The effect sounds the game plays; the names are the clip names.
/// </summary>
public enum eEffectSound
{
	BASIC_BUTTON = 0,
	BUY_CLUB_MATERIAL_STAR1,
}
