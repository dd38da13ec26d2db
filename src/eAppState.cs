/// <summary>
/// The steps of the login driver (AppManager), from the launch logo to the lobby.
/// </summary>
public enum eAppState
{
	NONE,
	INIT,
	UPDATE_NOTICE,
	AGREEMENT,
	SIGNIN,
	SIGNIN_COMPLETE,
	LOGIN,
	LOGIN_COMPLETE,
	RESOURCE,
	USER_DATA,
	COMPLETE,
}
