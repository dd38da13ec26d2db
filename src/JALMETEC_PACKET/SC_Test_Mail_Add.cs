/*
 * Server reply to the test mail request, carrying only error_info; the Int64 constructor sets
 * packet_sequence.
 */
using Shared;
using System;

namespace JALMETEC_PACKET
{
	public class SC_Test_Mail_Add : SCPacket
	{
        public ErrorInfo        error_info = new ErrorInfo();
		
        public SC_Test_Mail_Add(Int64 _seq)
		{
            packet_sequence = _seq;
		}
        public SC_Test_Mail_Add()
        {
        }
	}
}
