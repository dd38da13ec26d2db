namespace FenretoLog
{
	/// <summary>
	/// BI log: the resource patch started.
	/// </summary>
	public class LOG_ACCOUNT_PATCHSTART
	{
	}
}
