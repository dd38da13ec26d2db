namespace FenretoLog
{
	/// <summary>
	/// BI log: a card pack opened (UseItem) and the item it gave, with what it cost and the
	/// player's money after.
	/// </summary>
	public class LOG_ITEM_ITEMLOTTERY
	{
		public int Level;
		public int Grade;
		public string GetItemIDX = string.Empty;
		public int UseItem;
		public int UseGold;
		public int UseCash;
		public int MyGold;
		public int MyCash;
		public int TopClear;
		public int RecentlyStage;
		public string RStageResult = string.Empty;
		public int TotalPlayCnt;
	}
}
