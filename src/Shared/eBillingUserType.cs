namespace Shared
{
	/// <summary>
	/// Stored as a byte. PLAYER_ID is 0, so it is the default.
	/// </summary>
	public enum eBillingUserType : byte
	{
		PLAYER_ID = 0,
		GUEST,
	}
}
