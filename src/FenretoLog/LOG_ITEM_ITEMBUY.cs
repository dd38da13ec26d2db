namespace FenretoLog
{
	/// <summary>
	/// BI log: an item bought, with the player's standing and what it cost.
	/// </summary>
	public class LOG_ITEM_ITEMBUY
	{
		public int Level;
		public int Grade;
		public int TopClear;
		public int RecentlyStage;
		public string RStageResult;
		public int TotalPlayCnt;
		public int ShopType;
		public string GetItemIDX;
		public int UseGold;
		public int UseCash;
		public int MyGold;
		public int MyCash;
	}
}
