/// <summary>
/// The course themes by their theme code (Global_PvpMapGroup*.txt theme_code).
/// </summary>
public enum eFieldTheme
{
	NONE = 0,
	THEME_1 = 1,
}
