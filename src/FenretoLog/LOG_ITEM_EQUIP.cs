namespace FenretoLog
{
	/// <summary>
	/// BI log: an item equipped, by equip category.
	/// </summary>
	public class LOG_ITEM_EQUIP
	{
		public int EquipCd;
		public int ItemIDX;
	}
}
