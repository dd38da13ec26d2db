namespace JALMETEC_PACKET
{
	/// <summary>
	/// A client error report: who, on what device and network, the last request and reply, and
	/// the page they went to.
	/// </summary>
	public class CS_ClientReport : CSPacket
	{
		public System.String playerid = string.Empty;
		public System.String device_info = string.Empty;
		public UnityEngine.NetworkReachability network_env_cd;
		public System.String cs_packet = string.Empty;
		public System.String sc_packet = string.Empty;
		public System.String packet_name = string.Empty;
		public System.String page_name = string.Empty;
		public System.String etc_comments = string.Empty;
	}
}
