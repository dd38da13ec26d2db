namespace Shared
{
	/// <summary>
	/// One game of the friendly match streak: curWin above 0 is the streak after a win, 0 a hold, -1 a loss.
	/// </summary>
	public class FriendlyMatchRecord
	{
		public int curWin;
		public int gameOrder;
		public int resultGrade;
	}
}
