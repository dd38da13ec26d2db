namespace Shared
{
	/// <summary>
	/// An owned club skin.
	/// </summary>
	public class Global_ClubSkinItemInstance : ItemInstance
	{
	}
}
