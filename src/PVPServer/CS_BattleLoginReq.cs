namespace PVPServer
{
	/// <summary>
	/// Battle login by the access token the web login gave.
	/// </summary>
	public class CS_BattleLoginReq : CS_PVPPacket
	{
		public long m_AccessToken;
		public int m_SharedNode;
	}
}
