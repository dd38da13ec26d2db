/*
 * Client request asking for purchase verification; purchases has no initializer, so it stays null
 * unless set, while the other string fields start empty.
 */
using Shared;
using JALMETEC_PACKET;
using System;

namespace JALMETEC_PACKET
{
    public class CS_BillingVerify : CSPacket
    {
		public eBillingVerifyType verifyType;
		public eBillingStoreType storeType;
        public eBillingUserType userType;
        public System.String countyCode = string.Empty;
        public System.String timezone = string.Empty;
        public System.String appIdentifier = string.Empty;
        public System.String userKey = string.Empty;
        
        
        public System.String purchases;
    }
}
