using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The characters' default items, slot by slot.
	/// </summary>
	public class CharacterDefaultEquipItemTable : DataRowTable<CharacterDefaultEquipItemTable, CharacterDefaultEquipItem>
	{
		protected override string FileName { get { return "CharacterDefaultEquipItem.txt"; } }

		protected override CharacterDefaultEquipItem ReadRow(string[] split)
		{
			CharacterDefaultEquipItem item = new CharacterDefaultEquipItem();
			item.characterIndex = int.Parse(split[1]);
			item.equipType = (eEquipType)int.Parse(split[2]);
			item.itemIndex = int.Parse(split[3]);
			return item;
		}

		/// <summary>The character's default items by slot; null for a character with none.</summary>
		public Dictionary<eEquipType, CharacterDefaultEquipItem> GetEquipTable(int characterIndex)
		{
			Dictionary<eEquipType, CharacterDefaultEquipItem> table = null;
			foreach (CharacterDefaultEquipItem item in rows)
			{
				if (item.characterIndex != characterIndex)
					continue;
				if (table == null)
					table = new Dictionary<eEquipType, CharacterDefaultEquipItem>();
				table[item.equipType] = item;
			}
			return table;
		}
	}
}
