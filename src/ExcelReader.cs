/*
 * Reads a comma-separated file, drops its first line as a header, and keeps the rest as string
 * arrays for lookups by zero-based row and column. GetNumber and GetFloat parse what GetString
 * returns, and LoadCsv must run before any lookup.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

public class ExcelReader {
	private List<string[]> rowDatas;
	/// <summary>
	/// Stays -1 until a read completes; then it is the data row count, e.g. a header plus 3 lines
	/// gives 3.
	/// </summary>
	private int RowIndex = -1;
	public int rowIndex { get { return RowIndex; } }

	public List<string[]> LoadCsv(string filePath)
	{
		List<string[]> datas = new List<string[]>();
		
		try
		{
			using (TextReader reader = new StreamReader(filePath, Encoding.Default))
			{
				string str;
				int Row = 0;
				while ((str = reader.ReadLine()) != null)
				{
					if( Row >= 1 )
					{
						// Every comma starts a new cell; quotes get no special handling.
						string[] content = str.Split(',');
						datas.Add(content);
					}
					Row++;
				}
				RowIndex = Row - 1;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine(e.Data.ToString());
		}
		
		rowDatas = datas;
		return datas;
	}
	
	public string GetString(int row, int col)
	{
		// A row or column out of range gives null, which GetNumber and GetFloat turn into 0, as they
		// do an empty cell.
		if(row < 0 || row >= RowIndex) return null;
		if(col < 0 || col >= rowDatas[row].Length) return null;
		if(rowDatas[row].GetValue(col) == null) return string.Empty;
		return rowDatas[row][col];
	}
	
	public int GetNumber(int row, int col)
	{
		string str = GetString(row, col);
		if(!string.IsNullOrEmpty(str))
			return int.Parse(str);
		return 0;
	}

	public float GetFloat(int row, int col)
	{
		string str = GetString(row, col);
		if(!string.IsNullOrEmpty(str))
			return float.Parse(str, CultureInfo.InvariantCulture);
		return 0;
	}
}
