/*
 * Client logout request identifying the device by type code and name.
 */
using Shared;
using System;

namespace JALMETEC_PACKET
{
	public class CS_Logout : CSPacket
	{
		public System.Byte		deviceTypeCD = 0;
		public System.String	deviceName = string.Empty;
        
	}
}
