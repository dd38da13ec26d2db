namespace Shared
{
	/// <summary>
	/// Fixed game values shared by client and server.
	/// </summary>
#pragma warning disable CS8981 // the callers name it in lower case
	public static class constants
	{
		public const int COIN_GOLD = 100;
		public const int COIN_SILVER = 50;
		public const int COIN_BRONZE = 10;
		public const int MAX_HOLE_SINGLE_GAME = 9;
		public const int SKILL_GAUGE_MAX_AMOUNT = 100;
	}
}
