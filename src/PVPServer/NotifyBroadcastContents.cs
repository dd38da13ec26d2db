namespace PVPServer
{
	/// <summary>
	/// What a broadcast notice says: type 1 plain text, type 2 a localization key filled from the '.'-separated contents.
	/// </summary>
	public class NotifyBroadcastContents
	{
		public string acceptCountry = string.Empty;
		public int notifyType;
		public string contents = string.Empty;
		public string localizationKey = string.Empty;
	}
}
