namespace Shared
{
	/// <summary>
	/// Stored as a byte. APPLE_APPSTORE is 0, so it is the default.
	/// </summary>
	public enum eBillingStoreType : byte
	{
		APPLE_APPSTORE = 0,
		GOOGLE_PLAY,
	}
}
