/*
 * Client request that starts a billing purchase for one item, naming store and user type; when
 * isPresent is set, presentMsg and the target_user fields identify the recipient.
 */
using Shared;
using JALMETEC_PACKET;

namespace JALMETEC_PACKET
{
    public class CS_BillingInitialize : CSPacket
    {
        public eBillingStoreType m_StoreType;
        public System.String m_ItemId;
        public eBillingUserType m_UserType;
        public System.String m_UserKey;
        
        public bool isPresent = false;
        public System.String presentMsg = string.Empty;
        public int target_user_dbid = 0; //보낼 대상 정보
        public int target_user_code = 0; //보낼 대상 정보
    }
}
