using NetLib;
using LitJson;
using Shared;
using System.Collections.Generic;


namespace ChatServer
{
    public class ChatPacket
    {
        /// <summary>
        /// A serialization failure still returns a packet, with an empty message, rather than
        /// throwing.
        /// </summary>
        public static Packet BuildPacket(int sub, object messageObj, string aesKey = "", bool compress = false)
        {
            Packet packet = new Packet(sub);
            try
            {
                packet.m_Message = JsonMapper.ToPacketJson(messageObj, aesKey, compress, false);
            }
            catch
            {
                packet.m_Message = string.Empty;
            }
            return packet;
        }

        /// <summary>
        /// Values are wire codes and array indices; new members must stay below SUB_MAX, and
        /// SUB_MAX must match the m_ProcessFunc length.
        /// </summary>
        public enum SUB
        {
            TaskKeepAlive = 0,
            TaskUpdateCCU = 1,
            TaskCreateLogFile = 2,
            CS_KeepAliveReq = 3,
            SC_KeepAliveRes = 4,
            CS_AuthentificationReq = 5,		//���� �Ϸ� ���Ŀ� ������ CUser���� ����� Connect=> (SC_AuthentificationReq)
            SC_AuthentificationRes = 6,		//�������ۿ� ���� res
            SC_AuthentificationNoti = 7,	//(�븸�ΰ��� ����)Connect�� Duplicated �Ǿ��� ��� Noti
            CS_LogoutReq = 8,
            SC_LogoutRes = 9,
            CS_OnDisconnectedReq = 10,
            SC_OnDisconnectedRes = 11,
            CS_EnterChannelReq = 12,//ä���� ������ ��û
            SC_EnterChannelRes = 13,//ä���� ���� ���� �뺸
            SC_EnterChannelNotiAll = 14,//ä���� Ŭ���̾�Ʈ ������.
            CS_LeaveChannelReq = 15,//ä�μ����� ������ .
            SC_LeaveChannelRes = 16,//�������Ͽ� ���� Res.
            SC_LeeaveChannelNotiAll = 17,//Ŭ���̾�Ʈ�鿡�� ä���� ������ ���̴� Noti. ���� Ŭ���̾�Ʈ�� ������ ä�ο��� ������. OnUserLeaveChatSvr�� OnUserEnterChatSvr�� ȸ��Ǿ�������.�̰Ŵ� ���Դϴ�. ���̴µ�?�������°ǵ����Ҷ� Bye.�⺻������ Noti�Դϴ�
            CS_SendChatReq = 18,//ä�ü����� ä�� ��������
            SC_SendChatRes = 19,//ä�ü����� ���������Ƿ� ����
            SC_BroadcastChatNotiAll = 20,//ä�� ���� Notification. �ΰ��Ӽ������� ���޵Ǵ� ��멧ä�� Noti
            SC_IngameNotiAll = 21,//(�븸�ΰ��� ����)�ΰ��Ӻ귣�� -> �Ǳ����,ȸ������ ��
            CS_UserNotify = 22,// ȹ�溴��,ȹ���ź�, pvp����,–���찳µ��!
            SC_UserNotifyBroadCast = 23,// ��ε�ĳ��Ʈ.

            SUB_MAX = 24,
        }
    }

    /// <summary> Keep-Alive </summary>
    public class TaskKeepAlive
    {
    }

    public class TaskUpdateCCU
    {
    }

    public class TaskCreateLogFile
    {
    }

    public class CS_KeepAliveReq
    {
    }

    public class SC_KeepAliveRes
    {
        public int userCount;
        public List<ConnectedServerInfo> serverInfo = new List<ConnectedServerInfo>();
    }

    // �븸�ΰ��ӿ� �ʿ��� ����
    public class SC_IngameNotiAll
    {
        public string notifyMessage;
    }

    public class CS_LogoutReq
    {
    }

    public class SC_LogoutRes
    {
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;
    }

    public class CS_OnDisconnectedReq
    {
    }

    public class SC_OnDisconnectedRes
    {
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;
    }

    /// <summary> CS_Authentification </summary>
    public class CS_AuthentificationReq
    {
        public long m_AccessToken;
        public int m_SharedNode;
        /// <summary>
        /// -1 is sent when no channel has been chosen yet.
        /// </summary>
        public int m_ChannelID = -1;
        public string m_LangCode = string.Empty;
    }
    /// <summary> CS_Authentification </summary>
    public class SC_AuthentificationRes
    {
        /// <summary>
        /// The channel the server actually assigned, which may differ from the one requested.
        /// </summary>
        public int m_ChannelID = 0;
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;
    }

    /// <summary> CS_Authentification �븸�ΰ��� ó���Ѵ�.-�ߺ���������  </summary>
    public class SC_AuthentificationNoti
    {
        /// <summary>
        /// Defaults to a duplicate login, so a notice with no error field is handled as a duplicate
        /// login.
        /// </summary>
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_LOGIN_DUPPLICATED;
    }

    public class CS_SendChatReq
    {
        public string m_Message;
    }

    public class SC_SendChatRes
    {
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;
    }

    public class SC_BroadcastChatNotiAll
    {
        public string m_Nickname;
        public string m_Message;
        public string m_ProfileImgUrl;
    }

    public class CS_EnterChannelReq
    {
        public int m_ChannelID;
        public string m_LangCode;
    }

    public class SC_EnterChannelRes
    {
        public int m_ChannelID;
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;
    }

    public class SC_EnterChannelNotiAll
    {
        public string m_Nickname;
    }

    public class CS_LeaveChannelReq
    {
    }

    public class SC_LeaveChannelRes
    {
        public eChatErrorCode m_ErrorCode = eChatErrorCode.ERR_UNKNOWN;
    }

    public class SC_LeeaveChannelNotiAll
    {
        public string m_Nickname;
    }

    // ���ӳ��� notify Ŭ����������
    public class UserNotifyClass
    {
        public string userName = string.Empty;

        public eNotifyType notifyType = eNotifyType.GET_LEGEND_CLOTHES;  // ��������������...
        public eClothesGrade itemGrade = eClothesGrade.S_GRADE;      // ������ ���(�������)
        public string itemNameKey = string.Empty;                                 // ������ �̸�(�̱׵�ũ)
        public int winCount = 0;                                      // �� ��ϼ�ġ.
        public string tourNameKey = string.Empty;                                 // –�ʸ�Ʈ�̸�(�̱׵�ũ)
        public int pvpGradeKey = 0;                                   // pvp���(�̱׵�ũ)
        public int successGrade = 0;                                  // ���¼������(enum)
        /// <summary>
        /// 9999 is the default rank when no tournament rank is given.
        /// </summary>
        public int tourRank = 9999;                                      // ��ʸ�Ʈ���� 
    }

    //CS_UserNotify (22) : ȹ�溴��,ȹ���ź�, pvp����,–���찳µ��!
    public class CS_UserNotify
    {
        public UserNotifyClass userNotify = new UserNotifyClass();
    }

    //	SC_UserNotifyBroadCast (23) : ��ε�ĳ��Ʈ.
    public class SC_UserNotifyBroadCast
    {
        public UserNotifyClass userNotify = new UserNotifyClass();
    }

}
