using System.IO;
using Shared;
using UnityEngine;

/// <summary>
/// Gives the tables their source files from one folder of table text files.
/// </summary>
public class TableFileContext : IScriptContext
{
	readonly string folder;

	public TableFileContext(string folder)
	{
		this.folder = folder;
	}

	public bool LoadFile(string[] sourceNames, out string[] texts)
	{
		texts = new string[sourceNames.Length];
		for (int i = 0; i < sourceNames.Length; ++i)
		{
			string path = Path.Combine(folder, sourceNames[i]);
			if (!File.Exists(path))
			{
				WriteLog("table file not found: " + path);
				return false;
			}
			texts[i] = File.ReadAllText(path);
		}
		return true;
	}

	public void WriteLog(string msg)
	{
		Debug.Log(msg);
	}
}
