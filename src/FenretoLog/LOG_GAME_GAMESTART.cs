namespace FenretoLog
{
	/// <summary>
	/// BI log: a game started, with the player's standing and what the start cost.
	/// </summary>
	public class LOG_GAME_GAMESTART
	{
		public long PlayKey;
		public string PlayMode;
		public int Stage;
		public int Level;
		public int Grade;
		public int TopClear;
		public int RecentlyStage;
		public string RStageResult;
		public int TotalPlayCnt;
		public int EquipSkin;
		public string AutoPlay;
		public int UseTee;
		public int UseGold;
		public int UseCash;
		public int MyTee;
		public int MyGold;
		public int MyCash;
	}
}
