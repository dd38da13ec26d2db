/*
 * Declares process-wide settings held in static fields of PACKET_CONFIG, and the client-to-server
 * authentication packet carrying a device type code plus two string identifiers.
 */
using JALMETEC_PACKET;

namespace JALMETEC_PACKET
{
    public static class PACKET_CONFIG
    {       
        /// <summary>
        /// Static and mutable, so every reader in the process sees the last value written. The
        /// Int64 token and Int32 node types match SC_Login.accessToken and sharedNode.
        /// </summary>
        public static System.Boolean    m_IsClient = false;    
        public static System.Int64      m_clientAccessToken = 0;
        public static System.Int32      m_clientSharedNode = 0;
        public static System.String     m_clientVersion = string.Empty;
        public static System.Int64      m_clientPacketSequence = 0;
        public static System.Byte       m_clientMarketCode = 0;                
    }
    
    
    public class CS_Authentification : CSPacket
    {
        public System.Byte              deviceTypeCD = 0;
        public System.String            fenretoPlayerID = string.Empty;
        public System.String            fenretoGameToken = string.Empty;
        
    }
    
}
