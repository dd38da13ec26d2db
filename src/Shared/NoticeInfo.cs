namespace Shared
{
	/// <summary>
	/// A notice from the server, shown in the mailbox.
	/// </summary>
	public class NoticeInfo
	{
		public long seqNoticeID;
		public string title = string.Empty;
		public string contents = string.Empty;
		public System.DateTime publishEndTime = System.DateTime.MaxValue;
	}
}
