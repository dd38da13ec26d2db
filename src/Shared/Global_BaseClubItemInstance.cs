namespace Shared
{
	/// <summary>
	/// An owned base club.
	/// </summary>
	public class Global_BaseClubItemInstance : ItemInstance
	{
	}
}
