namespace Shared
{
	/// <summary>
	/// How much a stat raises or lowers a value of the shot.
	/// </summary>
	public class InGameStatVars
	{
		public eEnchantBonusType type;
		public float inc_value;
		public float dec_value;
	}
}
