namespace Shared
{
	/// <summary>
	/// A table read from text files: it gets a context that loads its sources, then reloads.
	/// </summary>
	public interface IScriptTable
	{
		string LastError { get; set; }
		string ClassName { get; }
		string[] SourceName { get; }
		bool IsInitialized();
		IScriptContext GetContext();
		void SetContext(IScriptContext context);
		void ApplyTable();
		bool OnReload();
	}
}
