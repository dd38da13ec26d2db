using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// Base of the small tables read from one tab-separated file: each DATAROW row's fields go to
	/// ReadRow, and the rows read replace the old ones when the whole file has loaded; then
	/// ApplyTable builds a table's own lookups from them.
	/// </summary>
	public abstract class DataRowTable<T, TRow> : ThreadSafeSingleton<T>, IScriptTable where T : class, new()
	{
		protected bool initialized = false;
		protected IScriptContext scriptContext;
		protected List<TRow> rows = new List<TRow>();

		protected abstract string FileName { get; }
		protected abstract TRow ReadRow(string[] split);

		/// <summary>The key of a row, or null: a second row with a key fails the load at its line.</summary>
		protected virtual object RowKey(TRow row) { return null; }

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return new string[] { FileName }; } }

		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }
		public virtual void ApplyTable() { }

		/// <summary>The rows by a key of theirs, the first row of a key winning.</summary>
		protected Dictionary<int, TRow> FirstRowsByKey(Func<TRow, int> key)
		{
			return rows.GroupBy(key).ToDictionary(group => group.Key, group => group.First());
		}

		public bool OnReload()
		{
			initialized = false;
			string[] filelist = null;
			if (!GetContext().LoadFile(SourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			List<TRow> read = new List<TRow>();
			Dictionary<object, TRow> keys = new Dictionary<object, TRow>();
			string[] lines = filelist[0].Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
			int i = 0;
			try
			{
				for (i = 0; i < lines.Length; i++)
				{
					string[] split = lines[i].Split('\t');
					if (split[0] != "DATAROW")
						continue;
					TRow row = ReadRow(split);
					object key = RowKey(row);
					if (key != null)
						keys.Add(key, row);
					read.Add(row);
				}
			}
			catch (Exception e)
			{
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			rows = read;
			initialized = true;
			ApplyTable();
			return true;
		}
	}
}
