namespace Shared
{
	/// <summary>
	/// An owned item with the table row that describes it.
	/// </summary>
	public class InventoryItem<TInfo, TInst>
	{
		public TInfo info;
		public TInst instance;

		public InventoryItem(TInfo _info, TInst _instance)
		{
			info = _info;
			instance = _instance;
		}
	}
}
