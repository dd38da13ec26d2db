namespace Shared
{
	/// <summary>
	/// A bug report the client writes itself, sent whole as the comment of a client report.
	/// </summary>
	public class CustomReport
	{
		public string title = string.Empty;
		public string contents = string.Empty;
	}
}
