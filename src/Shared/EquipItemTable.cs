/*
 * Loads equipment items from two tab-separated texts into a process-wide lookup keyed by item
 * index. Each item also gets a list of values gathered from the second text. OnReload first groups
 * the second text's rows by their first field. It then parses item rows into a fresh staging
 * dictionary, keeping only items whose index appears in that grouping. ApplyTable then swaps the
 * staging dictionary in as the live one, and the static getters read only the live dictionary, so
 * they keep seeing the previous table until a reload succeeds.
 */
using System.Collections.Generic;
using System;
using System.Linq;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared
{
	public class EquipItemTable : ThreadSafeSingleton<EquipItemTable>, IScriptTable
	{
		protected bool initialized= false;
		/// <summary>
		/// OnReload reads the loaded texts by position: the first as item rows and the second as
		/// grouping rows, so this order and the parsing order below must stay in step.
		/// </summary>
		private readonly string[] sourceName = { "EquipItem.txt",
												 "CharacterEquipItem.txt", };

		protected IScriptContext scriptContext;
		/// <summary>
		/// Live table read by the static getters; ApplyTable replaces it as a whole rather than
		/// editing it in place.
		/// </summary>
		private static Dictionary<int, BaseEquipItemInfo> m_itemInfoDic = new Dictionary<int, BaseEquipItemInfo>();

		public string   LastError { get; set; }
		public string   ClassName { get { return this.GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }
		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		private static Dictionary<int, BaseEquipItemInfo> m_itemInfoDicMock = new Dictionary<int, BaseEquipItemInfo>();

		public void ApplyTable()
		{
			lock (m_itemInfoDic)
			{
				// The staging dictionary itself becomes the live one, so both fields point to the
				// same object afterwards until the next OnReload starts a new staging dictionary.
				m_itemInfoDic = m_itemInfoDicMock;
			}
		}

		public bool OnReload()
		{
			// A new staging dictionary is created before the file loads, so a failed reload leaves
			// the staging dictionary empty and the live one untouched.
			m_itemInfoDicMock = new Dictionary<int, BaseEquipItemInfo>();

			string[] txts;
            if (false == GetContext().LoadFile(sourceName, out txts))
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

			string[] sep = { "\r\n", "\n" };
            // Splitting on both CRLF and LF with RemoveEmptyEntries drops blank lines, so i counts
            // only non-empty lines and the i+1 in an error message refers to that count.
            string[] lines = txts[0].Split(sep, StringSplitOptions.RemoveEmptyEntries);
			string[] lines2 = txts[1].Split(sep, StringSplitOptions.RemoveEmptyEntries);

			Dictionary<int, List<int>> character_dic = new Dictionary<int, List<int>>();
			int i = 0;
			try
			{
				// These rows are read first because item rows look up their list by item index;
				// rows (101, 3) and (101, 5) give character_dic[101] = [3, 5], and item 101 later
				// receives [3, 5].
				for (i = 0; i < lines2.Length; ++i)
				{
					string[] token = lines2[i].Split('\t');
					if (!token[0].Equals("DATAROW")) continue;
					int j = 1;
					int character_index = int.Parse(token[j++]);
					int equip_item_index = int.Parse(token[j++]);
					
					if (!character_dic.ContainsKey(character_index))
						character_dic.Add(character_index, new List<int>());

					character_dic[character_index].Add(equip_item_index);
				}
			}
			catch (Exception ex)
			{
				// A parse failure here ends the reload before any item is staged, so the live
				// dictionary stays as it was.
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i+1);
				return false;
			}


			try
			{
				for (i = 0; i < lines.Length; ++i)
				{
					string[] token = lines[i].Split('\t');
					if (!token[0].Equals("DATAROW")) continue;
					int j = 1;
					BaseEquipItemInfo info = new BaseEquipItemInfo();
					info.index = int.Parse(token[j++]);
					// index로 호출시 유효하지 않은 리스트 값 추가를 막기 위한 구문
					if (character_dic.TryGetValue(info.index, out info.equipable_character_indexs))
					{
						// Columns are consumed in a fixed order through j, so adding or moving a
						// column in the text means reordering these reads.
						info.name = token[j++];
						info.img = token[j++];
						info.model_name = token[j++];
						info.description = token[j++];
						info.option_description = token[j++];
						info.item_grade = (eEquipItemGrade)int.Parse(token[j++]);
						info.equip_type = (eEquipType)int.Parse(token[j++]);
						// Byte.Parse limits each bonus to 0–255; a value such as 300 throws
						// OverflowException, which the catch turns into a failed reload.
						info.power_bonus = Byte.Parse(token[j++]);
						info.mental_bonus = Byte.Parse(token[j++]);
						info.sense_bonus = Byte.Parse(token[j++]);
						info.lucky_bonus = Byte.Parse(token[j++]);
						info.gold_enhance = Byte.Parse(token[j++]);
						info.exp_gauge_enhance = Byte.Parse(token[j++]);

                        info.lotto_info_index = int.Parse(token[j++]);

						// On a repeated item index the first row wins and later rows are ignored.
						if (m_itemInfoDicMock.ContainsKey(info.index)) continue;
						m_itemInfoDicMock.Add(info.index, info);
					}
				}
			}
			catch (Exception ex)
			{
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i+1);
				return false;
			}

			initialized = true;

			// Publishing happens only here, after both loops parsed every row, so the getters
			// never read a half-filled staging dictionary.
			ApplyTable();

			return true;
		}

		public static BaseEquipItemInfo GetInfo(int index)
		{
			BaseEquipItemInfo value = null;
			// Returns null for an index that is not in the live table.
			if (m_itemInfoDic.TryGetValue(index, out value))
				return value;
			else
				return null;
		}

		public static Dictionary<int, BaseEquipItemInfo> GetAllInfos()
		{
			// Returns the live dictionary itself, so a caller holding it keeps the old table after
			// a reload unless it calls again.
			return m_itemInfoDic;
		}

		public static BaseEquipItemInfo GetRandomInfo()
		{
			// Picks a position in the dictionary's enumeration order; for a position out of range,
			// such as any position in an empty table, ElementAtOrDefault gives a default pair
			// whose Value is null.
			return m_itemInfoDic.ElementAtOrDefault(new ThreadSafeRandom().Next(m_itemInfoDic.Count)).Value;
		}
	}
}
