namespace Shared
{
	/// <summary>
	/// A player's strokes on one hole of a PVP match.
	/// </summary>
	public class Global_BattleHoleRecord
	{
		public string nickName;
		public int holeIndex;
		public int shotCnt;
	}
}
