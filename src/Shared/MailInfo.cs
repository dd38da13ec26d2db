namespace Shared
{
	/// <summary>
	/// One mail in the player's mailbox: what it holds, the tab it shows in and when it expires.
	/// Notices are shown as mails too, with the notice id as seqMailID.
	/// </summary>
	public class MailInfo
	{
		public long seqMailID;
		public byte mailCategory;
		public short mailType;
		public int itemIndex;
		public int itemQty;
		public System.DateTime expireTime;
		public string postStringKey = string.Empty;
		public string postStringParam = string.Empty;
	}
}
