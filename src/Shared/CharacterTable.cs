using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The playable characters, keyed by character_index; the first row of an index wins.
	/// </summary>
	public class CharacterTable : DataRowTable<CharacterTable, BaseCharacterInfo>
	{
		private static Dictionary<int, BaseCharacterInfo> m_infoDic = new Dictionary<int, BaseCharacterInfo>();

		protected override string FileName { get { return "Character.txt"; } }

		protected override BaseCharacterInfo ReadRow(string[] split)
		{
			BaseCharacterInfo info = new BaseCharacterInfo();
			// split[0] is skipped. The index is column 1 and the model name is column 2, and
			// int.Parse throws on a bad index.
			info.character_index = int.Parse(split[1]);
			info.model_name = split[2];
			return info;
		}

		public override void ApplyTable()
		{
			// Each apply replaces the dictionary as a whole.
			m_infoDic = FirstRowsByKey(info => info.character_index);
		}

		public static Dictionary<int, BaseCharacterInfo> GetAllInfos()
		{
			// Returns the live dictionary. A caller that keeps it goes on seeing the old one after
			// a later apply.
			return m_infoDic;
		}
	}
}
