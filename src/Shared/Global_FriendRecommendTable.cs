using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The reward for a recommendation, by who recommended (condition, reward item index, quantity).
	/// </summary>
	public class Global_FriendRecommendTable : ThreadSafeSingleton<Global_FriendRecommendTable>, IScriptTable
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;

		private readonly string[] sourceName = new string[] { "Global_FriendRecommend.txt" };

		private static Dictionary<eFriendRecommendCondition, Global_FriendRecommend_Info> m_infoDic = new Dictionary<eFriendRecommendCondition, Global_FriendRecommend_Info>();
		private static Dictionary<eFriendRecommendCondition, Global_FriendRecommend_Info> m_infoDicMock = new Dictionary<eFriendRecommendCondition, Global_FriendRecommend_Info>();

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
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
			m_infoDicMock = new Dictionary<eFriendRecommendCondition, Global_FriendRecommend_Info>();

			string[] filelist = null;
			if (!GetContext().LoadFile(sourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int i = 0;
			try
			{
				string[] lines = filelist[0].Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');
					if (split[0] != "DATAROW") continue;

					int idx = 1;
					Global_FriendRecommend_Info info = new Global_FriendRecommend_Info();
					info.condition = (eFriendRecommendCondition)int.Parse(split[idx++]);
					info.reward_index = int.Parse(split[idx++]);
					info.give_qty = int.Parse(split[idx++]);

					m_infoDicMock.Add(info.condition, info);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			return initialized;
		}

		public static Global_FriendRecommend_Info GetInfo(eFriendRecommendCondition condition)
		{
			Global_FriendRecommend_Info info = null;
			m_infoDic.TryGetValue(condition, out info);
			return info;
		}
	}
}
