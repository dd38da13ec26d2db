/*
 * Server reply to a billing start, returning productId and transactionId (both empty by default)
 * with error_info; one constructor copies a sequence number into packet_sequence, the other does
 * not set it.
 */
using Shared;
using JALMETEC_PACKET;
using System;

namespace JALMETEC_PACKET
{
    public class SC_BillingInitialize : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
       
        public System.String productId = string.Empty;
        public System.String transactionId = string.Empty;
        public SC_BillingInitialize()
        {
        }
        public SC_BillingInitialize(System.Int64 _seq)
        {
            packet_sequence = _seq;
        }
    }
}
