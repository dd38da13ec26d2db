namespace Shared
{
	/// <summary>
	/// The logged-in player's own information.
	/// </summary>
	public class UserInfo
	{
		public string gameNick = string.Empty;
	}
}
