namespace FenretoLog
{
	/// <summary>
	/// BI log: the resource patch ended after PatchTime seconds.
	/// </summary>
	public class LOG_ACCOUNT_PATCHEND
	{
		public int PatchTime;
	}
}
