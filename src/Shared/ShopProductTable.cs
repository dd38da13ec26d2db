using System.Collections.Generic;
using System;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared
{
	/// <summary>
	/// The shop's products, keyed by item_index, with whether each is on sale.
	/// </summary>
	public class ShopProductTable : ThreadSafeSingleton<ShopProductTable>, IScriptTable
	{
		protected bool initialized = false;
		private readonly string[] sourceName = { "ShopProduct.txt", };

		protected IScriptContext scriptContext;
		private static Dictionary<int, ShopProductInfo> m_infoDic = new Dictionary<int, ShopProductInfo>();
		private static Dictionary<int, ShopProductInfo> m_infoDicMock = new Dictionary<int, ShopProductInfo>();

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
			m_infoDicMock = new Dictionary<int, ShopProductInfo>();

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

					ShopProductInfo info = new ShopProductInfo();
					info.item_index = int.Parse(token[j++]);
					info.is_sale = bool.Parse(token[j++]);
					if (m_infoDicMock.ContainsKey(info.item_index)) continue;
					m_infoDicMock.Add(info.item_index, info);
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

		/// <summary>
		/// True when the item is a product on sale; unknown items are not.
		/// </summary>
		public static bool CheckSalesItem(int item_index)
		{
			ShopProductInfo value = null;
			return m_infoDic.TryGetValue(item_index, out value) && value.is_sale;
		}
	}
}
