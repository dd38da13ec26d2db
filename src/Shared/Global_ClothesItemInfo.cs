namespace Shared
{
	/// <summary>
	/// A costume item: its attribute, grade and the stats it gives.
	/// </summary>
	public class Global_ClothesItemInfo
	{
		public int item_index;
		public string item_name;
		public int attribute;
		public int grade_cd;
		public int power;
		public int mental;
		public int impact;
		public int control;
	}
}
