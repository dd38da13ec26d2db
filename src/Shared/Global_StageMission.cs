namespace Shared
{
	/// <summary>
	/// The player's result on one mission of a step: cleared or not, and the stars it gave.
	/// </summary>
	public class Global_StageMission
	{
		public int id;
		public bool isClear;
		public int star;
	}
}
