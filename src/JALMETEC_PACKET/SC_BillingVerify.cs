/*
 * Server reply to purchase verification carrying gold, trophy and teepeg counts, verify and
 * consume results and a product list. Every reference field is initialized, so a fresh reply holds
 * no nulls there; trophy and teepeg are Int16, so they top out at 32767. The Int64 constructor
 * sets packet_sequence.
 */
using System.Collections.Generic;
using Shared;
using JALMETEC_PACKET;
using System;

namespace JALMETEC_PACKET
{
    public class SC_BillingVerify : SCPacket
    {
        public Int32 gold = 0;
        public Int16 trophy = 0;
        public Int16 teepeg = 0;
        public ErrorInfo error_info = new ErrorInfo();
        public BillingVerifyResults billingVerifyResults = new BillingVerifyResults();
        public BillingConsumeResults consumeResult = new BillingConsumeResults();
        public List<ProductInfo> productList = new List<ProductInfo>();

        public SC_BillingVerify()
        {
        }

        public SC_BillingVerify(System.Int64 _seq)
        {
            packet_sequence = _seq;
        }
    }
}
