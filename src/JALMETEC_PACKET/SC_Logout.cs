/*
 * Server reply to logout with error_info; unlike its siblings, the parameterless constructor
 * explicitly sets packet_sequence to 0.
 */
using Shared;
using System;

namespace JALMETEC_PACKET
{
	public class SC_Logout : SCPacket
	{
        public ErrorInfo  error_info = new ErrorInfo();
		public SC_Logout()
		{
            packet_sequence = 0;
		}
		public SC_Logout(System.Int64 _seq)
		{
            packet_sequence = _seq;
		}
	}
}
