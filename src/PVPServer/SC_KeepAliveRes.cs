using System.Collections.Generic;
using Shared;

namespace PVPServer
{
	/// <summary>
	/// The reply to a keep-alive: the PVP servers running now.
	/// </summary>
	public class SC_KeepAliveRes
	{
		public List<ConnectedServerInfo> m_ServerList = new List<ConnectedServerInfo>();
	}
}
