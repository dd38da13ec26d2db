using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The skins keyed by item_index, loaded from Global_BeautyItem.txt (item_index, color_r,
	/// color_g, color_b, skin_factor after the marker); the first row of an index wins.
	/// </summary>
	public class Global_BeautyItemTable : DataRowTable<Global_BeautyItemTable, Global_BeautyItemInfo>
	{
		static Dictionary<int, Global_BeautyItemInfo> m_beautyInfoDic = new Dictionary<int, Global_BeautyItemInfo>();

		protected override string FileName { get { return "Global_BeautyItem.txt"; } }

		protected override Global_BeautyItemInfo ReadRow(string[] split)
		{
			Global_BeautyItemInfo info = new Global_BeautyItemInfo();
			info.item_index = int.Parse(split[1]);
			// Each colour channel must be 0 to 255. Otherwise byte.Parse throws and the row fails
			// to load.
			info.skin_color.r = byte.Parse(split[2]);
			info.skin_color.g = byte.Parse(split[3]);
			info.skin_color.b = byte.Parse(split[4]);
			// InvariantCulture makes a decimal point parse the same whatever the device's locale.
			info.skin_factor = float.Parse(split[5], System.Globalization.CultureInfo.InvariantCulture);
			return info;
		}

		public override void ApplyTable()
		{
			m_beautyInfoDic = FirstRowsByKey(info => info.item_index);
		}

		public static SkinColor GetSkinColor(int item_index)
		{
			Global_BeautyItemInfo info;
			// An unknown index gives white (255, 255, 255) instead of failing.
			return m_beautyInfoDic.TryGetValue(item_index, out info) ? info.skin_color : new SkinColor { r = 255, g = 255, b = 255 };
		}

		public static float GetSkinFactor(int item_index)
		{
			Global_BeautyItemInfo info;
			// An unknown index gives a factor of 0.
			return m_beautyInfoDic.TryGetValue(item_index, out info) ? info.skin_factor : 0f;
		}

		public static Dictionary<int, Global_BeautyItemInfo> GetAllItemInfo()
		{
			return m_beautyInfoDic;
		}
	}
}
