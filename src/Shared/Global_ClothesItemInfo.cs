namespace Shared
{
	/// <summary>
	/// A clothes item and its model.
	/// </summary>
	public class Global_ClothesItemInfo
	{
		public int item_index;
		public string item_model = string.Empty;
	}
}
