namespace FenretoLog
{
	/// <summary>
	/// BI log: mails taken (MailType 1 for take-all), what they gave ("index-qty" items) and the
	/// player's money and stones after.
	/// </summary>
	public class LOG_MAIL_MAILBOX
	{
		public int Level;
		public int Grade;
		public int MailType;
		public string GetItemIDX = string.Empty;
		public int GetTee;
		public int GetGold;
		public int GetCash;
		public int GetStoneLv1;
		public int MyTee;
		public int MyGold;
		public int MyCash;
		public int MyStoneLv1;
		public int TopClear;
		public int RecentlyStage;
		public string RStageResult = string.Empty;
		public int TotalPlayCnt;
	}
}
