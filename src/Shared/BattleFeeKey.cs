namespace Shared
{
	/// <summary>
	/// A PVP game's kind and hole count, the key of its entry fee.
	/// </summary>
	public struct BattleFeeKey
	{
		public BattleGameType gameType;
		public int holeCount;

		public BattleFeeKey(BattleGameType gameType, int holeCount)
		{
			this.gameType = gameType;
			this.holeCount = holeCount;
		}
	}
}
