/*
 * Server reply to login: user code, account status, session token and shared node, cipher and
 * compress codes, guest and restriction state, error_info and recommended server names.
 * Restriction expiry defaults to DateTime.MinValue, and both constructors behave as in the other
 * SC_ replies.
 */
using Shared;
using JALMETEC_PACKET;

namespace JALMETEC_PACKET
{
    public class SC_Login : SCPacket
    {
        public int              userCode = 0;
        public AccountStatCode  accountStatus;
        public System.Int64	    accessToken = 0;
        public System.Int32     sharedNode = 0;
        public System.Byte      cipherCD = 0;
        public System.Byte      compressCD = 0;
		public System.Boolean	isGuest = false;						// 게스트 로그인인 경우 True
		
		public System.Byte		restrictReasonCD = 0;				// 제재 중이면, 제재 이유에 대한 코드값
        public ErrorInfo        error_info = new ErrorInfo();
        public System.String    asy = string.Empty;
		public System.String	recommendPvpServer = string.Empty;	// pvp 서버 추천
		public System.String	recommendChatServer = string.Empty;	// chat 서버 추천
		public System.DateTime  restrictedExpireTime = System.DateTime.MinValue;

        public SC_Login()
        {
        }
        public SC_Login(System.Int64 _seq)
        {
            packet_sequence = _seq;
        }
    }
}
