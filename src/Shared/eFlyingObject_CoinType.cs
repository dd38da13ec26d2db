namespace Shared
{
	/// <summary>
	/// GOLD is 0, so an unset coin type reads as GOLD.
	/// </summary>
	public enum eFlyingObject_CoinType
	{
		GOLD = 0,
		SILVER,
		BRONZE,
	}
}
