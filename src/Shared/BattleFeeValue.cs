namespace Shared
{
	/// <summary>
	/// A PVP game's entry fee in tees and gold.
	/// </summary>
	public class BattleFeeValue
	{
		public int teePegFee;
		public int goldFee;
	}
}
