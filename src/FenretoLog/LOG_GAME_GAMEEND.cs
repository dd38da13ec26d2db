namespace FenretoLog
{
	/// <summary>
	/// BI log: a game ended, with the player's records, what the game used and gave, and his state.
	/// </summary>
	public class LOG_GAME_GAMEEND
	{
		public long PlayKey;
		public string PlayMode;
		public int Stage;
		public string Result;
		public string AutoPlay;
		public int Playtime;
		public int GameRank;
		public int Level;
		public int Grade;
		public int TopClear;
		public int RecentlyStage;
		public string RStageResult;
		public int EquipSkin;
		public string UseSkillList;
		public string UesItmeList;
		public string GetItemIDX;
		public long UseGold;
		public long UseCash;
		public long GetGold;
		public long GetCash;
		public long GetTee;
		public int GetStoneLv1;
		public long MyTee;
		public long MyGold;
		public long MyCash;
		public int MyStoneLv1;
		public int ModeTeeUsage;
		public int ModePlayCnt;
		public int TotalPlayCnt;
		public string FirstClear;
		public string FirstFail;
		public string Abilities;
		public string Stat;
		public string ClearMission;
	}
}
