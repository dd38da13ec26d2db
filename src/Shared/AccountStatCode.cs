namespace Shared
{
	/// <summary>
	/// State of an account at login.
	/// </summary>
	public enum AccountStatCode : byte
	{
		NORMAL = 0,
		NEW_ACCOUNT,
		RESTRICTED,
	}
}
