namespace Shared
{
	/// <summary>
	/// An owned costume item.
	/// </summary>
	public class Global_ClothesItemInstance : ItemInstance
	{
	}
}
