/*
 * Loads ball item settings from one tab-separated text into a lookup keyed by item index. OnReload
 * empties the staging dictionary and fills it from DATAROW lines. After every row parsed,
 * ApplyTable makes the staging dictionary the live table and gives staging a new empty dictionary.
 * GetItemInfo and GetAllInfos read only the live table.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared
{
	public class Global_BallItemInfo
	{
		public int item_index = 0;
		public byte ball_option_cd = 0;
		public float ball_option_value = 0;
        public int max_durability = 0;
        public string item_img = string.Empty;
        public string item_model = string.Empty;
	}

	public class Global_BallItemTable : ThreadSafeSingleton<Global_BallItemTable>, IScriptTable
	{
		protected bool initialized = false;
		private readonly string[] sourceName = { "Global_BallItem.txt", };

		protected IScriptContext scriptContext;
        private static Dictionary<int, Global_BallItemInfo> m_itemInfoDic = new Dictionary<int, Global_BallItemInfo>();

		public string LastError { get; set; }
		public string ClassName { get { return this.GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }
		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

        private static Dictionary<int, Global_BallItemInfo> m_itemInfoDicMock = new Dictionary<int, Global_BallItemInfo>();
        public void ApplyTable()
		{
			lock (m_itemInfoDic)
			{			    
				m_itemInfoDic = m_itemInfoDicMock;
				// Staging gets its own new dictionary here, so the Clear at the start of the next
				// reload empties that one and not the live table.
				m_itemInfoDicMock = new Dictionary<int, Global_BallItemInfo>();
			}
		}
		
		public bool OnReload()
		{
			initialized = false;

            // Clearing instead of replacing relies on ApplyTable having already detached staging
            // from the live dictionary.
            m_itemInfoDicMock.Clear();

            string[] lines;
            if (false == GetContext().LoadFile(sourceName, out lines))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int i = 0;
			try
			{
			    string[] sep = { "\r\n", "\n" };
                // Blank lines are dropped, so i+1 in an error message counts non-empty lines.
                string[] txts = lines[0].Split(sep, StringSplitOptions.RemoveEmptyEntries);
			
				for (i = 0; i < txts.Length; ++i)
				{
					string[] token = txts[i].Split('\t');
					if (!token[0].Equals("DATAROW")) continue;
					int j = 1;

					Global_BallItemInfo info = new Global_BallItemInfo();

				    info.item_index = int.Parse(token[j++]);
				    info.ball_option_cd = byte.Parse(token[j++]);
				    // InvariantCulture keeps '.' as the decimal separator, so 0.25 parses the same
				    // under every machine culture.
				    info.ball_option_value = float.Parse(token[j++], CultureInfo.InvariantCulture);
                    info.max_durability = int.Parse( token[j++] );
                    info.item_img = token[j++];
                    info.item_model = token[j++];

                    // On a repeated item index the first row wins.
                    if (m_itemInfoDicMock.ContainsKey(info.item_index)) continue;
                    m_itemInfoDicMock.Add(info.item_index, info);
				}
			}
			catch (Exception ex)
			{
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
				return false;
			}

			initialized = true;

		    ApplyTable();

            // Always true at this point, since initialized was just set.
            return initialized;
		}

		public static Global_BallItemInfo GetItemInfo(int index)
		{
			Global_BallItemInfo value = null;
			// Returns null for an index that is not in the live table.
			if (m_itemInfoDic.TryGetValue(index, out value))
				return value;
			else
				return null;
		}

        public static Dictionary<int, Global_BallItemInfo> GetAllInfos()
		{
			return m_itemInfoDic;
		}
	}
}
