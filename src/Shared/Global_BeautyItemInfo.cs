namespace Shared
{
	/// <summary>
	/// One row of Global_BeautyItem.txt: a skin's colour and shading factor.
	/// </summary>
	public class Global_BeautyItemInfo
	{
		public int item_index;
		public SkinColor skin_color = new SkinColor();
		public float skin_factor;
	}
}
