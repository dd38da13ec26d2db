namespace Shared
{
	/// <summary>
	/// An owned base club and its level.
	/// </summary>
	public class Global_BaseClubItemInstance : ItemInstance
	{
		public int club_level = 1;
	}
}
