using System.Collections.Generic;
using System;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared
{
	/// <summary>
	/// The playable characters, keyed by character_index.
	/// </summary>
	public class CharacterTable : ThreadSafeSingleton<CharacterTable>, IScriptTable
	{
		protected bool initialized = false;
		private readonly string[] sourceName = { "Character.txt", };

		protected IScriptContext scriptContext;
		private static Dictionary<int, BaseCharacterInfo> m_infoDic = new Dictionary<int, BaseCharacterInfo>();
		private static Dictionary<int, BaseCharacterInfo> m_infoDicMock = new Dictionary<int, BaseCharacterInfo>();

		public string LastError { get; set; }
		public string ClassName { get { return this.GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }
		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock (m_infoDic)
			{
				m_infoDic = m_infoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_infoDicMock = new Dictionary<int, BaseCharacterInfo>();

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
				string[] txts = lines[0].Split(sep, StringSplitOptions.RemoveEmptyEntries);

				for (i = 0; i < txts.Length; ++i)
				{
					string[] token = txts[i].Split('\t');
					if (!token[0].Equals("DATAROW")) continue;
					int j = 1;

					BaseCharacterInfo info = new BaseCharacterInfo();
					info.character_index = int.Parse(token[j++]);
					info.model_name = token[j++];
					if (m_infoDicMock.ContainsKey(info.character_index)) continue;
					m_infoDicMock.Add(info.character_index, info);
				}
			}
			catch (Exception ex)
			{
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
				return false;
			}

			initialized = true;

			ApplyTable();

			return initialized;
		}

		public static Dictionary<int, BaseCharacterInfo> GetAllInfos()
		{
			return m_infoDic;
		}
	}
}
