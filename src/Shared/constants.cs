namespace Shared
{
	/// <summary>
	/// Fixed game values shared by client and server.
	/// </summary>
	public static class constants
	{
		public const int COIN_GOLD = 100;
		public const int COIN_SILVER = 50;
		public const int COIN_BRONZE = 10;
	}
}
