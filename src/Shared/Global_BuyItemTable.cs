/*
 * Parses purchasable product rows from one tab-separated file into a staging dictionary keyed by
 * product_index. Once the whole file parses, ApplyTable publishes that dictionary as the live
 * table. The static getters read the live table by product index, by item index through a full
 * scan, or as a copied key list. A failed load or parse leaves the previously published products
 * in place and initialized false.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// One product row; every field is an int taken from the file in declaration order, and all
	/// default to 0.
	/// </summary>
	public class BuyItemInfo
	{
		public int product_index;
		public int item_index;
		public int give_count;
		public int buy_asset_type;
		public int buy_price;
		public int continue_buy_price;
		public int limit_level;
		public int limit_licence_cnt;
		public int anyway_cash;

		public BuyItemInfo()
		{
			product_index = 0;
			item_index = 0;
			give_count = 0;
			buy_asset_type = 0;
			buy_price = 0;
			continue_buy_price = 0;
			limit_level = 0;
			limit_licence_cnt = 0;
			anyway_cash = 0;
		}
	}

	public class Global_BuyItemTable : ThreadSafeSingleton<Global_BuyItemTable>, IScriptTable
	{
		/// <summary>
		/// Live table shared by every instance and read by the static getters.
		/// </summary>
		static Dictionary<int, BuyItemInfo> m_buyItemInfoDic                = new Dictionary<int, BuyItemInfo>();
		/// <summary>
		/// Staging table that receives rows during OnReload.
		/// </summary>
		static Dictionary<int, BuyItemInfo> m_buyItemInfoDicMock  = new Dictionary<int, BuyItemInfo>();

		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		readonly string[] sourceName = new string[] { "Global_BuyItem.txt" };
		public string LastError { get; set; }

		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }

		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		public void ApplyTable()
		{
			lock (m_buyItemInfoDic)
			{
				// Only the reference changes, and staging keeps pointing at the published
				// dictionary until OnReload allocates a new one.
				m_buyItemInfoDic = m_buyItemInfoDicMock;
			}
		}

		public bool OnReload()
		{
			initialized = false;
			// Staging gets a new dictionary, so the live table stays as it is until ApplyTable.
			m_buyItemInfoDicMock = new Dictionary<int, BuyItemInfo>();
			
			
			string[] datasMain;
			
			if( GetContext().LoadFile(sourceName, out datasMain) == false)
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				
				GetContext().WriteLog(LastError);
				return false;
			}

			//---------------------------------
			//
			// Processing Main file.
			//
			int Index = 0;
			
			try
			{
				string[] delimeter = { "\r\n", "\n" };
				// Blank lines are removed here, so Index counts non-empty lines only.
				string[] lineDatas = datasMain[0].Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);
				
				for (Index = 0; Index < lineDatas.Length; ++Index)
				{
					// start '\t'
					char[] delimeterLine = {'\t'};
					string[] lineData = lineDatas[Index].Split(delimeterLine);

					// Lines not starting with the DATAROW field are skipped.
					if( lineData[0].Equals("DATAROW") == false )
						continue;

					int column = 1;
					BuyItemInfo buyItemInfo = new BuyItemInfo();
					// The nine columns after DATAROW must all be present and parse as int, or the
					// whole reload fails.
					buyItemInfo.product_index      = int.Parse(lineData[column++]);
					buyItemInfo.item_index         = int.Parse(lineData[column++]);
					buyItemInfo.give_count         = int.Parse(lineData[column++]);
					buyItemInfo.buy_asset_type     = int.Parse(lineData[column++]);
					buyItemInfo.buy_price          = int.Parse(lineData[column++]);
					buyItemInfo.continue_buy_price = int.Parse(lineData[column++]);
					buyItemInfo.limit_level        = int.Parse(lineData[column++]);
					buyItemInfo.limit_licence_cnt  = int.Parse(lineData[column++]);
					buyItemInfo.anyway_cash        = int.Parse(lineData[column++]);
					// A repeated product_index keeps the first row and drops the later one.
					if (m_buyItemInfoDicMock.ContainsKey(buyItemInfo.product_index))
					{
						continue;
					}
					m_buyItemInfoDicMock.Add(buyItemInfo.product_index, buyItemInfo);
				}
			}
			catch (System.Exception exception)
			{
				// The message holds the exception text and Index + 1, the 1-based position among
				// non-empty lines.
				LastError = string.Format( "{0} ({1}번째 줄)", exception.Message, Index + 1);
				return false;
			}
			
			initialized = true;
			
			ApplyTable();
			
			return true;
		}

		/// <summary>
		/// Returns null when no product has this product_index.
		/// </summary>
		public static BuyItemInfo GetBuyItemInfo(int index)
		{
			BuyItemInfo info = null;
			if (m_buyItemInfoDic.TryGetValue(index, out info))
			{
				return info;
			}
			return null;
		}

		/// <summary>
		/// Walks every product and returns the first whose item_index matches in the dictionary's
		/// enumeration order, or null if none does. Cost grows with table size.
		/// </summary>
		public static BuyItemInfo GetInfoByItemIndex(int item_index)
		{
			foreach (var item in m_buyItemInfoDic)
			{
				if(item.Value.item_index == item_index)
					return item.Value;
			}
			return null;
		}
		public static List<int> GetBuyItemIndexesList()
		{
			// ToList copies the keys, so the caller may change the returned list without touching
			// the table.
			List<int> list = m_buyItemInfoDic.Keys.ToList();

			return list;
		}
	}
}
