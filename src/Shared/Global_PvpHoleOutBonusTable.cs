/*
 * Loads hole-out bonus rewards keyed by strokes relative to par. The rows are staged during
 * OnReload and made live by ApplyTable, and a lookup finds the bonus for a given par and shot
 * count.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// shot_value is the lookup key: the stroke count minus par, as GetBonusByShotValue computes
	/// it.
	/// </summary>
	public class Global_PvpHoleOutBonus
	{
		// shot 합
		public int shot_value;
		// 보상 item index
		public int item_index;
		// 보상 item 수량
		public int item_qty;
	}

	public class Global_PvpHoleOutBonusTable : ThreadSafeSingleton<Global_PvpHoleOutBonusTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[]
		{
			"Global_PvpHoleOutBonus.txt"
		};

		private static Dictionary<int, Global_PvpHoleOutBonus> m_bonusDic = new Dictionary<int, Global_PvpHoleOutBonus>();
		private static Dictionary<int, Global_PvpHoleOutBonus> m_bonusDicMock = new Dictionary<int, Global_PvpHoleOutBonus>();

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized()
		{
			return initialized;
		}

		public IScriptContext GetContext()
		{
			return scriptContext;
		}

		public void SetContext(IScriptContext context)
		{
			scriptContext = context;
		}

		public void ApplyTable()
		{
			lock (m_bonusDic)
			{
				m_bonusDic = m_bonusDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;

			m_bonusDicMock = new Dictionary<int, Global_PvpHoleOutBonus>();

			string[] filelist = null;
			if (!GetContext().LoadFile(sourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int i = 1;

			try
			{
				string[] separator = new string[] { "\r\n", "\n" };
				string[] lines = filelist[0].Split(separator, StringSplitOptions.RemoveEmptyEntries);

				// The loop starts at 1, so the first non-empty line is skipped, and the reported
				// line is i + 1 among non-empty lines.
				for (i = 1; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');

					if (split[0] != "DATAROW") continue;

					Global_PvpHoleOutBonus holeoutBonus = new Global_PvpHoleOutBonus();

					int idx = 1;
					holeoutBonus.shot_value = int.Parse(split[idx++]);
					holeoutBonus.item_index = int.Parse(split[idx++]);
					holeoutBonus.item_qty = int.Parse(split[idx++]);

					// A repeated shot_value makes Add throw and fails the reload.
					m_bonusDicMock.Add(holeoutBonus.shot_value, holeoutBonus);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			this.initialized = true;
			this.ApplyTable();

			return initialized;
		}

		public Global_PvpHoleOutBonus GetBonusByShotValue(int par, int shot_count)
		{
			// Example: par 4 with shot_count 3 gives -1, so the row with shot_value -1 applies. A
			// difference with no row returns null.
			int shot = shot_count - par;

			Global_PvpHoleOutBonus bonus = null;
			if (m_bonusDic.TryGetValue(shot, out bonus))
			{
				return bonus;
			}

			return null;
		}
	}
}
