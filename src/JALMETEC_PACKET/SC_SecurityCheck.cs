/*
 * Server reply to the security check, holding only error_info; the Int64 constructor sets
 * packet_sequence.
 */
using JALMETEC_PACKET;
using Shared;
using System;

namespace JALMETEC_PACKET
{
    public class SC_SecurityCheck : SCPacket
    {
        public ErrorInfo   error_info = new ErrorInfo();
        public SC_SecurityCheck(System.Int64 _seq)
        {
            packet_sequence = _seq;
        }
        public SC_SecurityCheck()
        {
        }
    }
}
