/*
 * Server reply with a previous user's nickname and level; nickname has no initializer and stays
 * null unless filled, and level defaults to 0.
 */
using Shared;
using System;

namespace JALMETEC_PACKET
{
	public class SC_QueryPreviousUserInfo : SCPacket
	{
		public string nickname;
		public int level;
        public ErrorInfo    error_info = new ErrorInfo();
                
		public SC_QueryPreviousUserInfo()
		{
		}

        public SC_QueryPreviousUserInfo(System.Int64 _seq)
        {
            packet_sequence = _seq;
        }
	}
}
