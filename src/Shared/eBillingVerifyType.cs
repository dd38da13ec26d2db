namespace Shared
{
	/// <summary>
	/// Stored as a byte. PURCHASE is 0, so it is the default.
	/// </summary>
	public enum eBillingVerifyType : byte
	{
		PURCHASE = 0,
		RESTORE,
	}
}
