namespace Shared
{
	/// <summary>
	/// Stage game indexes encode their parents by digit, e.g. 12345 is theme 10000, licence 12000.
	/// </summary>
	public class GlobalStageModeData
	{
		/// <summary>
		/// The digit position of each part of a game index.
		/// </summary>
		public enum StageGameDigit
		{
			STEP = 1,
			LICENSE = 3,
			THEME = 4,
		}

		/// <summary>
		/// Drops the digits below the given part, e.g. (12345, LICENSE) gives 12000.
		/// </summary>
		public static int transfer_gameidx(int gameIdx, StageGameDigit digit)
		{
			int unit = (int)System.Math.Pow(10, (int)digit);
			return gameIdx / unit * unit;
		}
	}
}
