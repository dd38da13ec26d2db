namespace Shared
{
	/// <summary>
	/// One finished PVP match of the player, as the records list shows it.
	/// </summary>
	public class Global_BattleRecord
	{
		public long seqGameID;
		public int order;
		public byte gameType;
		public byte holeCnt;
		public byte gameRank;
		public int totalScore;
		public int totalShotCnt;
		public byte battleResult;
		public bool takeEnable;
		public System.DateTime finishDT;
	}
}
