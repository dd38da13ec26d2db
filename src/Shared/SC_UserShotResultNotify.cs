namespace Shared
{
	/// <summary>
	/// A player's shot in a match, as the server tells the others: whose (his seat), hole, shot, club, ball,
	/// and where it started and ended on which ground.
	/// </summary>
	public class SC_UserShotResultNotify
	{
		public int slotnum;
		public int holenum;
		public sbyte shotnum;
		public int shotcnt;
		public byte club;
		public int clubIndex;
		public int ballIndex;
		public eShotResultType groundbefore;
		public eShotResultType ground;
		public PVector3 spos = new PVector3();
		public PVector3 epos = new PVector3();
	}
}
