using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// One equip item row of EquipItem.txt, with the characters that may wear it.
	/// </summary>
	public class BaseEquipItemInfo
	{
		public int index;
		public string name;
		public string img;
		public string model_name;
		public string description;
		public string option_description;
		public eEquipItemGrade item_grade;
		public eEquipType equip_type;
		public byte power_bonus;
		public byte mental_bonus;
		public byte sense_bonus;
		public byte lucky_bonus;
		public byte gold_enhance;
		public byte exp_gauge_enhance;
		public int lotto_info_index;
		public List<int> equipable_character_indexs;
	}
}
