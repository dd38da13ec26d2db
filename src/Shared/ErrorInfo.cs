namespace Shared
{
	/// <summary>
	/// The error part of every server reply: the code (its name is also the localization key of
	/// the message shown) and the server's own text.
	/// </summary>
	public class ErrorInfo
	{
		public eErrorCode error_code = eErrorCode.SUCCESS;
		public string error_msg = string.Empty;
	}
}
