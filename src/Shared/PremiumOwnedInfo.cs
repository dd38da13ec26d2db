namespace Shared
{
	/// <summary>
	/// A premium (VIP) pass the player owns and when it expires.
	/// </summary>
	public class PremiumOwnedInfo
	{
		public System.DateTime m_ExpireTime;
	}
}
