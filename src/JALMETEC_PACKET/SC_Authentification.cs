/*
 * Server reply to authentication holding only error_info, which starts as a fresh ErrorInfo; the
 * Int64 constructor stamps packet_sequence, the parameterless one does not set it.
 */
using JALMETEC_PACKET;
using Shared;

namespace JALMETEC_PACKET
{
    public class SC_Authentification : SCPacket
    {
        public ErrorInfo    error_info = new ErrorInfo();

        public SC_Authentification(System.Int64 _seq)
        {
            packet_sequence = _seq;
        }
        
        public SC_Authentification()
        {
        }
    }
}
