/*
 * Server reply to the registered-user request, carrying only error_info; the Int64 constructor
 * sets packet_sequence.
 */
using Shared;
using System;

namespace JALMETEC_PACKET
{
    public class SC_SetRegisteredUser : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public SC_SetRegisteredUser()
        {
        }

        public SC_SetRegisteredUser(Int64 _seq)
        {
            packet_sequence = _seq;
        }
    }
}
