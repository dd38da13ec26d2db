namespace PVPServer
{
	/// <summary>
	/// A notice to every player of the countries it names.
	/// </summary>
	public class SC_NotifyBroadcast
	{
		public NotifyBroadcastContents m_Contents = new NotifyBroadcastContents();
	}
}
