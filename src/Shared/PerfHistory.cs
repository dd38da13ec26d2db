namespace Shared
{
	/// <summary>
	/// The time one server request took: page name, seconds and when it was sent.
	/// </summary>
	public class PerfHistory
	{
		public string pname = string.Empty;
		public string sec = string.Empty;
		public string time = string.Empty;
	}
}
