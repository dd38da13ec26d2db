/*
 * Builds one Data_CSV per data row, appending .ogg to the first cell and numbering rows into
 * groups by the second cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadCSV
{
	public List<Data_CSV> CSV_List = new List<Data_CSV>();

	public List<Data_CSV> LoadData( string path )
	{
		ExcelReader excel = new ExcelReader();
		excel.LoadCsv(path);
		
		int tempIndex = 0;
		int tempCode = 0;
		string tempHeader = string.Empty;

		for (int i=0; i<excel.rowIndex; i++)
		{
			int column = 0;
			Data_CSV cData = new Data_CSV();

			cData.ID = excel.GetString(i, column++) + ".ogg";
			cData.FileName = excel.GetString(i, column++);

			// Example: second cells a, empty, empty, b give code/index 0/0, 0/1, 0/2, 1/0; a
			// missing second cell reads as null and starts a new code.
			if( i == 0 )
			{
				cData.code = tempCode;
				cData.index = tempIndex;
			}
			else if( cData.FileName == string.Empty )
			{
				cData.code = tempCode;
				cData.index = ++tempIndex;
			}
			else
			{
				tempIndex = 0;
				cData.code = ++tempCode;
				cData.index = tempIndex;
			}

			CSV_List.Add( cData );
		}
		
		return CSV_List;
	}
}

public class Data_CSV
{
	public int index = -1;

	public int code = -1;

	public string ID = string.Empty;
	public string FileName = string.Empty;
}
