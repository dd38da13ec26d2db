/*
 * Client login request bundling device details, identity tokens, push registration id and locale
 * data; every string starts empty except countryCode, which defaults to "kr" when left unset.
 */
using Shared;
using JALMETEC_PACKET;


namespace JALMETEC_PACKET
{
	public class CS_Login : CSPacket
	{
        public System.Byte      deviceTypeCD = 0;
        public System.Int64     timeZoneOffSetTick = 0;
        public System.String    fenretoPlayerID = string.Empty;
        public System.String    fenretoGameToken = string.Empty;
		public System.String	channelingNickname = string.Empty;
		public System.String	profileImageUrl = string.Empty;
		public System.String	deviceName = string.Empty;
		public System.String	fenretoPushRegID = string.Empty;
        public System.String    deviceUniqueID = string.Empty;
        public System.String    countryCode = "kr";
        
	}
}
