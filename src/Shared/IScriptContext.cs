namespace Shared
{
	/// <summary>
	/// Supplies a table's source files: texts[i] is the whole text of sourceNames[i].
	/// </summary>
	public interface IScriptContext
	{
		bool LoadFile(string[] sourceNames, out string[] texts);
		void WriteLog(string msg);
	}
}
