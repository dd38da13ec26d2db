/// <summary>
/// The main data of the session: the player's information.
/// </summary>
public class MainData
{
	public Shared.UserInfo user_info { get { return CommonDataCenter.m_userInfo; } }
}
