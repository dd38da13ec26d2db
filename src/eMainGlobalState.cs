/// <summary>
/// The lobby's entry steps, in the order Panel_MainGlobal's step table holds them.
/// </summary>
public enum eMainGlobalState
{
	NONE = 0,
	LOAD_CHARACTER_ENTER,
	LOAD_CHARACTER,
	SET_CLUB,
	DAILY_BNOUS,
	ATTENDANCE_REWARD,
	POPUP_PACKAGE_ENTER,
	POPUP_PACKAGE,
	CHECK_CONTINUOUS_GAME,
	MAIL_CHECK,
	EVENTNOTY_POPUP,
}
