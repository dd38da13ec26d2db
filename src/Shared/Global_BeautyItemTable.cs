using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The skins keyed by item_index, loaded from Global_BeautyItem.txt (item_index, color_r,
	/// color_g, color_b, skin_factor after the marker).
	/// </summary>
	public class Global_BeautyItemTable : ThreadSafeSingleton<Global_BeautyItemTable>, IScriptTable
	{
		static Dictionary<int, Global_BeautyItemInfo> m_beautyInfoDic = new Dictionary<int, Global_BeautyItemInfo>();
		static Dictionary<int, Global_BeautyItemInfo> m_beautyInfoDicMock = new Dictionary<int, Global_BeautyItemInfo>();

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		readonly string[] sourceName = new string[] { "Global_BeautyItem.txt" };
		public string LastError { get; set; }

		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }

		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock (m_beautyInfoDic)
			{
				m_beautyInfoDic = m_beautyInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			m_beautyInfoDicMock = new Dictionary<int, Global_BeautyItemInfo>();

			string[] datasMain;
			if (GetContext().LoadFile(sourceName, out datasMain) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			int Index = 0;
			try
			{
				string[] delimeter = { "\r\n", "\n" };
				string[] lineDatas = datasMain[0].Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);
				for (Index = 0; Index < lineDatas.Length; ++Index)
				{
					string[] lineData = lineDatas[Index].Split('\t');
					if (lineData[0].Equals("DATAROW") == false)
						continue;

					int column = 1;
					Global_BeautyItemInfo info = new Global_BeautyItemInfo();
					info.item_index = int.Parse(lineData[column++]);
					info.skin_color.r = byte.Parse(lineData[column++]);
					info.skin_color.g = byte.Parse(lineData[column++]);
					info.skin_color.b = byte.Parse(lineData[column++]);
					info.skin_factor = float.Parse(lineData[column++]);
					if (m_beautyInfoDicMock.ContainsKey(info.item_index))
						continue;
					m_beautyInfoDicMock.Add(info.item_index, info);
				}
			}
			catch (System.Exception ex)
			{
				LastError = string.Format("{0} ({1}번째 줄)", ex.Message, Index + 1);
				return false;
			}

			initialized = true;
			ApplyTable();
			return true;
		}

		public static SkinColor GetSkinColor(int item_index)
		{
			Global_BeautyItemInfo info;
			return m_beautyInfoDic.TryGetValue(item_index, out info) ? info.skin_color : new SkinColor { r = 255, g = 255, b = 255 };
		}

		public static float GetSkinFactor(int item_index)
		{
			Global_BeautyItemInfo info;
			return m_beautyInfoDic.TryGetValue(item_index, out info) ? info.skin_factor : 0f;
		}

		public static Dictionary<int, Global_BeautyItemInfo> GetAllItemInfo()
		{
			return m_beautyInfoDic;
		}
	}
}
