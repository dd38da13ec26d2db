using ChatServer;
using LitJson;
using NetLib;
using PVPNetwork;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Single persistent MonoBehaviour that owns the chat socket and drives login, heartbeat and
/// reconnect from Update.
/// </summary>
public class ChatConnector : MonoBehaviour
{
    public System.Action SuccessAction;
    public ChatClient m_ChatClient;
    public bool m_SocketException;
    private ServerConnectInfo m_LastestConnInfo = default(ServerConnectInfo);
    public int m_RecentlyChannelID = -1;
    private ChatConnector.eCHATLOGINSTATUS m_ChatStatus;
    public bool m_Connect;
    public bool m_Initialized;
    public bool m_WhileConnect;
    private int authTryCount;
    private float heartbeatWatch;
    private float connectWatch;
    private float initializeWatch;
    private float loginWaitTime;
    private int loginRetryCount;
    /// <summary>
    /// Number of LOGIN_CHECK retries before the last endpoint is dropped from the list and the
    /// state returns to NONE.
    /// </summary>
    private readonly int MAX_LOGIN_RETRY_COUNT = 2;

    /// <summary>
    /// Connect attempts per Connect call; each attempt waits up to 5 seconds.
    /// </summary>
    private static readonly int MAX_CONNECT_COUNT = 3;
    /// <summary>
    /// Authentication resends before the client gives up and switches server; with
    /// initializeThreshold at 5 s this is about 15 s.
    /// </summary>
    private static readonly int MAX_AUTH_COUNT = 3;

    private static readonly float connectThreshold = 5f;     // Connect Ÿ�Ӿƿ�(��)
    /// <summary>
    /// Heartbeats are sent once heartbeatWatch passes 20 s; any handled packet resets the watch.
    /// </summary>
    private static readonly float heartbeatPeriod = 20f;     // keepAlive ��(��)
    /// <summary>
    /// If no handled packet arrives for 40 s the connection is quit, so the heartbeat has two 20 s
    /// windows to be answered.
    /// </summary>
    private static readonly float acceptableHeartbeatPeriod = 40f; // keepAlive �����ð�(��): �ش� �ð����� ack�� ���ٸ� ���� ����
    private static readonly float initializeThreshold = 5f;  //1�� ����(��)
    /// <summary>
    /// ä�ü����ۿ� ���� ó�������Լ� �迭
    /// </summary>
    public static ChatConnector.PacketProcessFunc[] m_ProcessFunc = new ChatConnector.PacketProcessFunc[24];

    private static ChatConnector _instance;

    /// <summary>
    /// Indexed by (int)eCHATLOGINSTATUS; only entries 0 to 5 are filled, and Update invokes the
    /// entry for the current state every frame.
    /// </summary>
    public static ChatConnector.GL_Process[] Login_processFunc = new ChatConnector.GL_Process[4004];

    /// <summary> ä�� ���Ῡ�� ��ȯ </summary>
    public static bool isConnected
    {
        get
        {
            return ChatConnector.Instance.m_Connect;
        }
    }

    public string m_ServerID = string.Empty;
    public bool PendingProcessPacket { get; set; }

    public List<Shared.ConnectedServerInfo> m_ServerInfoList = new List<Shared.ConnectedServerInfo>();

    /// <summary>
    /// Returns the scene instance if there is one, otherwise creates a new GameObject, so access
    /// never returns null.
    /// </summary>
    public static ChatConnector Instance
    {
        get
        {
            if (ChatConnector._instance == (ChatConnector)null)
            {
                ChatConnector._instance = UnityEngine.Object.FindObjectOfType(typeof(ChatConnector)) as ChatConnector;
                if (ChatConnector._instance == (ChatConnector)null)
                    ChatConnector._instance = new GameObject("ChatConnector").AddComponent<ChatConnector>();
            }
            return ChatConnector._instance;
        }
    }

    /// <summary>
    /// Handlers are bound to this instance through static tables; a second ChatConnector's Awake
    /// would rebind them to itself.
    /// </summary>
    private void Awake()
    {
        // ���� ó�� �Լ� ���
        ChatConnector.Login_processFunc[0] = new ChatConnector.GL_Process(this.LoginProcessNone);
        ChatConnector.Login_processFunc[1] = new ChatConnector.GL_Process(this.LoginProcessReconnectStart);
        ChatConnector.Login_processFunc[3] = new ChatConnector.GL_Process(this.LoginProcessDoLogin);
        ChatConnector.Login_processFunc[4] = new ChatConnector.GL_Process(this.LoginProcessLogin);
        ChatConnector.Login_processFunc[2] = new ChatConnector.GL_Process(this.LoginProcessLoginCheck);
        ChatConnector.Login_processFunc[5] = new ChatConnector.GL_Process(this.LoginProcessDisconnect);
        // ��Ŷ ó���Լ� ���
        ChatConnector.m_ProcessFunc[11] = new ChatConnector.PacketProcessFunc(this.ProcessSC_OnDisconnect);
        ChatConnector.m_ProcessFunc[4] = new ChatConnector.PacketProcessFunc(this.ProcessSC_KeepConnection);
        ChatConnector.m_ProcessFunc[6] = new ChatConnector.PacketProcessFunc(this.ProcessSC_Login);
        ChatConnector.m_ProcessFunc[7] = new ChatConnector.PacketProcessFunc(this.ProcessSC_Login_Notify);
        ChatConnector.m_ProcessFunc[21] = new ChatConnector.PacketProcessFunc(this.ProcessSC_IngameNotify);
        // Keeps the connector alive across scene loads so the chat link survives scene changes.
        UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this);
    }

    public delegate void PacketProcessFunc(string message);

    public delegate void GL_Process();

    public enum eCHATLOGINSTATUS
    {
        NONE = 0,
        RECONNECT_START = 1,
        LOGIN_CHECK = 2,
        DO_LOGIN = 3,
        LOGIN = 4,
        DISCONNECT = 5,
        MAX = 6,
    }

    private static Action<Packet> m_ProcessCallBack = null;
    private static System.Action m_DisconnectCallBack = null;
  
    #region ���� ó�� �Լ�
    // ���� ����
    private void LoginProcessNone()
    {
    }

    // ���ῡ���߻� ����� or KeepAlive RecvFail�� ���ӽõ�
    private void LoginProcessReconnectStart()
    {
        // Resets the retry budget so that LOGIN_CHECK gets its full MAX_LOGIN_RETRY_COUNT attempts
        // after this reconnect.
        this.loginRetryCount = 0;

        this.ReconnectProcess();
    }

    // ���� ��õ�
    private void LoginProcessLoginCheck()
    {
        // The third call goes past MAX_LOGIN_RETRY_COUNT (2), gives up, and removes the endpoint
        // so the next random pick avoids it.
        this.loginRetryCount++;
        if (this.loginRetryCount > MAX_LOGIN_RETRY_COUNT)
        {
            this.SetChatStatus(ChatConnector.eCHATLOGINSTATUS.NONE);
            // ������ ���� ������ ������ ����..
            if (m_LastestConnInfo.IsValid == true)
            {
                GameServerInfo.RemoveChatEndpointFromList(GameServerInfo.GetServiceZone(), m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
                m_LastestConnInfo.Reset();
            }
        }
        else
        {
            this.SetChatStatus(ChatConnector.eCHATLOGINSTATUS.DO_LOGIN);
            this.ReconnectProcess();
        }
    }

    // ���� ��������. ����
    private void LoginProcessDisconnect()
    {
    }

    // ���� ����
    private void LoginProcessDoLogin()
    {
        // Moves to LOGIN only once the socket is up; while it is down the state stays DO_LOGIN and
        // this runs again each frame.
        if (this.IsAlive == true)
        {
            this.SetChatStatus(ChatConnector.eCHATLOGINSTATUS.LOGIN);
        }
    }

    // �α��� ��/����
    private void LoginProcessLogin()
    {
        // Losing the socket while logged in parks the state in DISCONNECT, whose handler does
        // nothing, so no automatic reconnect follows from here.
        if (this.IsAlive == false)
        {
            this.SetChatStatus(ChatConnector.eCHATLOGINSTATUS.DISCONNECT);
        }
    }
    #endregion

    // ���� ����Ѱ� �翬��
    private void ReconnectProcess()
    {
        // When the server marks chat unavailable no reconnect is attempted.
        if(GameServerInfo.serverInfo.chatAvailable == false)
        {
            this.SetChatStatus(eCHATLOGINSTATUS.DISCONNECT);
            return;
        }

        // With the lobby chat panel open, the previous server is reused so the player stays in the
        // same channel; otherwise the channel is reset to -1 and a server is picked at random.
        if (PanelManager.PanelVisible("Main_LobbyChat") == true)
        {
            // 1. Main_Lobby���� OnDisconnect����
            if (m_LastestConnInfo.IsValid == true)
            {
                this.ReconnectRecentlyServer();
            }
            else
            {
                m_RecentlyChannelID = -1;
                this.ConnectToRandomServer();
            }
        }
        else
        {
            // 2. ��Ÿ�� ���ῡ�� OnDisconnect����
            this.ConnectToRandomServer();
        }

        // Connect blocks, so IsAlive already reflects the attempt when this check runs.
        if (this.IsAlive == true)
        {
            this.SetChatStatus(ChatConnector.eCHATLOGINSTATUS.LOGIN);
        }
    }

    /// <summary>
    /// Order matters: queued packets are handled first, so an ack received this frame resets
    /// heartbeatWatch before it is checked.
    /// </summary>
    private void Update()
    {
        if (m_Connect == true)
        {
            // Only one packet is processed per frame, which keeps handler work bounded but delays
            // a packet backlog.
            if (!this.PendingProcessPacket)
            {
                this.ProcessPacketQueue();
            }

            if (m_Initialized == true)
            {
                heartbeatWatch += UnityEngine.Time.deltaTime;
                if (heartbeatWatch >= ChatConnector.acceptableHeartbeatPeriod)
                {
                    // The link is quit for good: the disconnect packet is handled next frame, before
                    // the dead link could start a reconnect that drops it with the old client.
                    Quit();
                    return;
                }
                else if (heartbeatWatch >= ChatConnector.heartbeatPeriod)
                {
                    // Sent on every frame between 20 s and 40 s until a handled packet resets the
                    // watch.
                    this.SendKeepConnection();
                }

                // ���� ���� üũ
                if (IsAlive == false)
                {
                    SuccessAction = null;
                    SetChatStatus(ChatConnector.eCHATLOGINSTATUS.RECONNECT_START);
                }

                // �α��� ������ �ٿ�� ��Ȳ... (�켱 ����¡ üũ)
                if (GameServerInfo.IsDirtyChatServer(true) == true && GameServerInfo.IsOffline(Shared.ServerType.CHAT, GameServerInfo.GetServiceZone(), m_ServerID) == true)
                {
                    m_LastestConnInfo.Reset();
                    this.Disconnect();
                    this.ConnectToRandomServer();
                }
            }
            else
            {
                initializeWatch += UnityEngine.Time.deltaTime;
                // Before authentication is acknowledged, the request is resent every 5 s; on the
                // third timeout the client moves to another server.
                if (initializeWatch > ChatConnector.initializeThreshold)
                {
                    initializeWatch = 0f;
                    authTryCount++;
                    if(authTryCount >= ChatConnector.MAX_AUTH_COUNT)
                    {
                        this.Disconnect();
                        this.ConnectToRandomServer();
                    }
                    else
                    {
                        m_ChatClient.SendCS_Authentification(m_RecentlyChannelID);
                    }
                }
            }
        }

        // ������..
        ChatConnector.Login_processFunc[(int)this.m_ChatStatus].Invoke();
    }

    /// <summary> ������ ����� ���� ã�Ƽ� ���� </summary>
    public void ConnectToRandomServer()
    {
        if (IsAlive == true)
            return;

        if(GameServerInfo.serverInfo.chatAvailable == false)
        {
            return;
        }
        
        ServerConnectInfo serverInfo = ServerConnectInfo.nullObject;

        if (GameServerInfo.serverInfo.useRecommendChat == true)
        {
            string sip = GameServerInfo.RecommendChatServer;
            if (sip != string.Empty)
            {
                serverInfo = new ServerConnectInfo(sip);
            }
        }

        // A recommended server that is not in the chat list turns recommendation off for later
        // calls as well.
        if (GameServerInfo.IsChatExists(serverInfo) == false)
        {
            GameServerInfo.serverInfo.useRecommendChat = false;                
            serverInfo.Reset();
        }

        // ���� �������� ���� �����ֱ�
        if (serverInfo.IsValid == false)
        {
            serverInfo = GameServerInfo.GetRandomChatConnectInfo();
        }

        // �Ҿ�������� ��Ŷ �ѹ��� �������ֱ� : GS�������� IP�� �ƴѵ�IP�� ������ ������ ���ӽõ� Ƚ����ŭ ����
        if (m_LastestConnInfo.IsValid == true)
        {
            serverInfo = m_LastestConnInfo;
        }

        if (serverInfo.IsValid == true)
        {
            this.Connect(serverInfo.IP, serverInfo.PORT);
        }
        else
        {
            NSUtils.LOOOG("CHAT���� ���������� ã�� �� �����ϴ�.");
        }
    }

    public void ReconnectRecentlyServer()
    {
        this.Connect(m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
    }

    public void ConnectToAnotherServer(string ip, int port, int channelID)
    {
        try
        {
            this.Disconnect();
            m_RecentlyChannelID = channelID;
            this.Connect(ip, port);
            return;
        }
        catch (System.Exception ex)
        {
            StackTrace stackTrace = new StackTrace(ex, true);
            StackFrame sf = stackTrace.GetFrame(0);
            string message = string.Format("Exception: {0}, Stack: {1}, asy: {2}", ex.Message, (sf != null) ? sf.ToString() : string.Empty, PacketManager.Instance.asy);
        }
    }

    /// <summary>
    /// Blocking: up to MAX_CONNECT_COUNT tries of 5 s each, so it can stall the main thread for
    /// about 15 s.
    /// </summary>
    private void Connect(string ip, int port)
    {
        int tryCount = 0;
        // ���� ���� ����
        this.SetChatStatus(eCHATLOGINSTATUS.DO_LOGIN);

        m_WhileConnect = true;
        m_Connect = false;
        m_Initialized = false;
        m_SocketException = false;

        heartbeatWatch = initializeWatch = connectWatch = 0f;

        this.m_ServerID = ip + ":" + port.ToString();

        System.Net.Sockets.Socket socket = null;
        // �����õ�
        try
        {
            while (tryCount < ChatConnector.MAX_CONNECT_COUNT)
            {
                tryCount += 1;

                // ���� ����
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // A zero linger timeout resets the socket on close instead of holding TIME_WAIT,
                // so the same local port can be reused right away.
                LingerOption optionLinger = new LingerOption(true, 0); // ������ ����ǰų� ��Ʈ��ȯ�� ����(TIME_WAIT) drop(time_wait ���Ϲ����ʰ��� ip/port ���Ҵ�)
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, optionLinger);

                IPAddress hostAddress = null;
                if (IPAddress.TryParse(ip, out hostAddress) == false)
                {
                    // For hostnames only the first resolved address is used; the socket is
                    // IPv4-only.
                    hostAddress = Dns.GetHostEntry(ip).AddressList[0];
                }

                IAsyncResult result = socket.BeginConnect(hostAddress, port, null, null);

                if (result.AsyncWaitHandle.WaitOne(5000, false))
                {
                    // m_Connect is set before EndConnect; if EndConnect throws, the catch blocks
                    // set it back to false.
                    this.m_Connect = true;

                    socket.EndConnect(result);
                    break;
                }
                else
                {
                    if (socket != null)
                        socket.Close();
                    this.m_Connect = false;
                    continue;
                }
            }

            if (m_Connect == false)
            {
                return;
            }           

        } catch (SocketException se)
        {
            m_Connect = false;
            m_SocketException = true;

            // A refused connection clears the recommended chat server when it is the one refused,
            // and the saved endpoint, so the next attempt does not return to it, and turns chat off
            // when the zone has no servers left.
            if (se.SocketErrorCode == SocketError.ConnectionRefused)
            {
                if (GameServerInfo.RecommendChatServer == m_ServerID)
                {
                    GameServerInfo.RecommendChatServer = string.Empty;
                }

                if (m_LastestConnInfo.IsValid == true)
                {
                    m_LastestConnInfo.Reset();
                }

                string[] serverList = GameServerInfo.GetChatServerList(GameServerInfo.GetServiceZone());
                if (serverList.Length <= 0)
                {
                    GameServerInfo.serverInfo.chatAvailable = false;
                }
            }
        }
        catch (System.Exception ex)
        {
            m_Connect = false;
        }

        // ��������
        if (m_Connect == true)
        {
            // A fresh ChatClient is made for every connection, so earlier queued packets and
            // handlers are left behind with the old one.
            m_ChatClient = new ChatClient();
            Connection connection = new Connection(socket, m_ChatClient, OnConnected, OnDisconnected);
            connection.NotiEvent += new NetworkNotifier(ChatClient.WriteLog);
            m_ChatClient.SetConnection(connection);
            m_ChatClient.Listen();
            m_ChatClient.m_DisconnectEvent += OnDisconnected;

            // ������ ������ ���� - ChatServer   (message�� ������...)
            m_ChatClient.SendCS_Authentification(m_RecentlyChannelID);

            m_LastestConnInfo.IP = ip;
            m_LastestConnInfo.PORT = port;
            this.PendingProcessPacket = false;
        }
    }

    /// <summary>
    /// Clears the static callbacks as well, so subscribers must register again after a reset.
    /// </summary>
    public void Reset()
    {
        m_Connect = false;
        m_ProcessCallBack = null;
        m_DisconnectCallBack = null;

        m_LastestConnInfo.Reset();

        this.Disconnect();
        m_ChatClient = null;
        this.SetChatStatus(eCHATLOGINSTATUS.NONE);
    }

    public void Quit()
    {
        this.SetChatStatus(eCHATLOGINSTATUS.DISCONNECT);
        this.Disconnect();
    }

    /// <summary> ���� ���� </summary>
    public void Disconnect()
    {
        if (m_ChatClient != null)
        {
            m_ChatClient.Disconnect(false);
        }
    }

    /// <summary> ���μ��� �ݹ� �߰� - �ܺο��� ȣ�� </summary>
    public static void AddProcessCallBack(Action<Packet> action)
    {
        m_ProcessCallBack += action;
    }

    /// <summary> ���μ��� �ݹ� ���� - �ܺο��� ȣ�� </summary>
    public static void RemoveProcessCallBack(Action<Packet> action)
    {
        m_ProcessCallBack -= action;
    }

    /// <summary> ���μ��� �ݹ� ��ü ���� - �ܺο��� ȣ�� </summary>
    public static void RemoveProcessCallBack()
    {
        m_ProcessCallBack = null;
    }

    /// <summary> ���۷��̼� �ݹ� �߰� - �ܺο��� ȣ�� </summary>
    public static void AddDisconnectCallBack(System.Action action)
    {
        m_DisconnectCallBack += action;
    }

    /// <summary> ���۷��̼� �ݹ� ���� - �ܺο��� ȣ�� </summary>
    public static void RemoveDisconnectCallback(System.Action action)
    {
        m_DisconnectCallBack -= action;
    }

    /// <summary> ���۷��̼� �ݹ� ��ü ���� - �ܺο��� ȣ�� </summary>
    public static void RemoveDisconnectCallBack()
    {
        m_DisconnectCallBack = null;
    }  

    /// <summary> Ŭ���� ��Ŷ���� - ������ </summary>
    public void OnConnected()
    {
    }

    /// <summary> ������ ���� �ı������� ���� ó�� </summary>
    public void SetChatStatus(ChatConnector.eCHATLOGINSTATUS status)
    {
        m_ChatStatus = status;
    }

    /// <summary> Ŭ���� ��Ŷ���� - ������ </summary>
    public void OnDisconnected()
    {
        this.m_ChatClient.ProcessPacket(new Packet((int)ChatPacket.SUB.SC_OnDisconnectedRes));
    }   

    /// <summary> ���� ���� ��Ŷ ó�� </summary>
    public void ProcessSC_OnDisconnect(string message)
    {
        // ������ ������ ��Ŷ���Ű������� Disconnect �ݹ�鼭 ������
        // m_Connect = false�����־���ߵǴµ� ���⼭ false���ִϱ�
        // ����� �������̾��µ� �����ֻ��� ���̾�α׿��½� ServerDisConnected�� Check->false�ǰ�
        // �޼� ������ �ȳ��ǳ� ����
        m_Connect = false;
        m_Initialized = false;

        m_LastestConnInfo.Reset();

        if (m_DisconnectCallBack != null)
        {
            m_DisconnectCallBack();
        }
    }

    public void CallBack_Quit()
    {
        PVPConnector.Instance.Disconnect();
        ChatConnector.Instance.Disconnect();

        SceneChanger.instance.GoToLoginScene();
    }

    /// <summary> ��Ŷť���� , ���μ��� </summary>
    private void ProcessPacketQueue()
    {
        if (m_ChatClient == null)
            return;

        Packet packet = m_ChatClient.GetPacketFromQueue();
        if (packet != null)
        {
            ProcessPacket(packet);
        }
    }

    /// <summary> ��Ŷ���� ó�� </summary>
    private void ProcessPacket(Packet packet)
    {
        ChatServer.ChatPacket.SUB type = (ChatServer.ChatPacket.SUB)packet.m_SUB;

        // The bounds check must come before the m_ProcessFunc index, which has SUB_MAX entries.
        if (packet.m_SUB >= (int)ChatPacket.SUB.SUB_MAX)
            return;

        bool isValidPacket = false;

        if (ChatConnector.m_ProcessFunc[packet.m_SUB] != null)
        {
            isValidPacket = true;
            ChatConnector.m_ProcessFunc[packet.m_SUB].Invoke(packet.m_Message);
        }

        if (m_ProcessCallBack != null)
        {
            isValidPacket = true;
            m_ProcessCallBack(packet);
        }

        // Any handled packet counts as proof that the link is alive; unknown types do not reset
        // the heartbeat.
        if (isValidPacket == false)
        {
            NSUtils.Log(string.Format("��Ŷ: {0} ó���� ����.!!", packet.m_SUB), eHTMLColor.red, 15);
        }
        else
        {
            // ����ε��� ack�޾Ҵ�..
            heartbeatWatch = 0f;
        }
    }
    #region ��ä�ü����۾׼�
    /// <summary>
    /// SC_KeepAliveRes (4) : ä�ü��� ���� ��Ʈ��Ʈ(�븸�ΰ��� ����) ack
    /// </summary>
    public void ProcessSC_KeepConnection(string message)
    {
        try
        {
            SC_KeepAliveRes res = JsonMapper.ToPacketObject<SC_KeepAliveRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (res == null)
                return;

            m_ServerInfoList = res.serverInfo;
            if (m_ServerInfoList != null && m_ServerInfoList.Count > 0)
            {
                GameServerInfo.OverwriteChatEndpointList(GameServerInfo.GetServiceZone(), m_ServerInfoList);
            }
        }
        catch (System.Exception ex)
        {
            string message2 = string.Format("ProcessPacket Exception: {0}, asy: {1}", ex.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("ChatServer.SC_KeepConnection", message2);
        }

        // Runs even when the reply fails to parse.
        initializeWatch = 0f;
    }

    /// <summary>
    /// SC_Login (6) : ä�ü��� ������(�븸�ΰ��� ����) ack
    /// </summary>
    public void ProcessSC_Login(string message)
    {
        // Cleared on any login reply, including errors, so the connect attempt is treated as
        // finished.
        m_WhileConnect = false;

        try
        {
            SC_AuthentificationRes res = JsonMapper.ToPacketObject<SC_AuthentificationRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (res != null)
            {
                if (res.m_ErrorCode == eChatErrorCode.ERR_NONE)
                {
                    m_Initialized = true;
                    // The server may place the client in a different channel; that channel is kept
                    // for reconnects and auth resends.
                    m_RecentlyChannelID = res.m_ChannelID;
                }
                else
                {
                    switch (res.m_ErrorCode)
                    {
                        // These rejections drop the endpoint from the list so the random reconnect
                        // chooses another server.
                        case eChatErrorCode.ERR_CONN_REFUSE_FAILED:
                        case eChatErrorCode.ERR_CONN_EXCEED_COUNT_LIMITED:
                            {
                                if (m_LastestConnInfo.IsValid == true)
                                {
                                    GameServerInfo.RemoveChatEndpointFromList(GameServerInfo.GetServiceZone(), m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
                                    m_LastestConnInfo.Reset();
                                }

                                this.Disconnect();
                                this.ConnectToRandomServer();
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            string message2 = string.Format("ProcessPacket Exception: {0}, asy: {1}", ex.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("ChatServer.SC_Authentification", message2);
        }
    }

    /// <summary>
    /// SC_Login_Notify (7) : ä�ü��� ���� ���� ����(�븸�ΰ��� ����) ack
    /// </summary>
    public void ProcessSC_Login_Notify(string message)
    {
        try
        {
            SC_AuthentificationNoti res = JsonMapper.ToPacketObject<SC_AuthentificationNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (res != null)
            {
                // LoginServer�� �ѱ��̶� �ϴ� ��������
                switch (res.m_ErrorCode)
                {
                    // A duplicate login turns off both PvP and chat, so no reconnect path runs;
                    // the popup's callback goes back to the login scene.
                    case ChatServer.eChatErrorCode.ERR_LOGIN_DUPPLICATED:
                        {
                            m_Connect = false;

                            GameServerInfo.serverInfo.pvpAvailable = false;
                            GameServerInfo.serverInfo.chatAvailable = false;
                            PopupManager.ViewPopup1(Localization.Get("POPUP1_43"), CallBack_Quit, PopupColorType.Blue, false);                          
                        }
                        break;
                }
            }
        }
        catch (System.Exception ex)
        {
            string message2 = string.Format("ProcessPacket Exception: {0}, asy: {1}", ex.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("ChatServer.SC_Authentification_Notify", message2);
        }
    }

    /// <summary>
    /// SC_Login_Noti (21) : �ΰ��� ��������
    /// </summary>
    public void ProcessSC_IngameNotify(string message)
    {
        try
        {
            SC_IngameNotiAll res = JsonMapper.ToPacketObject<SC_IngameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
            if (res != null)
            {
                PopupManager.ViewInGameNotifyTop(res.notifyMessage);
            }
        }
        catch (System.Exception ex)
        {
            string message2 = string.Format("ProcessPacket Exception: {0}, asy: {1}", ex.Message, PacketManager.Instance.asy);
            PacketManager.Instance.SendErrorReport("ChatServer.SC_IngameNotify", message2);
        }
    }

    /// <summary>
    /// CS_KeepConnection (3) : ä�ü��� ���� ��Ʈ��Ʈ(�븸�ΰ��� ����)
    /// </summary>
    private void SendKeepConnection()
    {
        m_ChatClient.SendCS_KeepConnection();
    }

    private bool CheckAliveAndReconnect()
    {
        // Sets the state directly, so the next Update starts a reconnect while this send is
        // dropped.
        if (m_ChatClient == null || m_ChatClient.IsAlive == false)
        {
            m_ChatStatus = eCHATLOGINSTATUS.RECONNECT_START;
            return false;
        }

        return true;
    }

    public void SendMainChat(string message)
    {
        if (this.CheckAliveAndReconnect() == false)
            return;

        this.m_ChatClient.SendCS_SendMainChat(message);
    }

    public void SendCS_EnterChannel(int ChannelID)
    {
        if (this.CheckAliveAndReconnect() == false)
            return;

        this.m_ChatClient.SendCS_EnterChannel(ChannelID);
    }

    #endregion

    public bool IsAlive
    {
        get
        {
            if (m_ChatClient == null)
                return false;

            return m_ChatClient.IsAlive;
        }
    }


    // ���� ��������
    public string userName = string.Empty;

    public Shared.eNotifyType notifyType = Shared.eNotifyType.GET_LEGEND_CLOTHES;  // ��������������...
    public Shared.eClothesGrade itemGrade = Shared.eClothesGrade.S_GRADE;      // ������ ���(�������)
    public string itemNameKey = string.Empty;                                  // ������ �̸�(�̱׵�ũ)
    public int winCount = 0;                                                   // �� ��ϼ�ġ.
    public string tourNameKey = string.Empty;                                  // –�ʸ�Ʈ�̸�(�̱׵�ũ)
    public int pvpGradeKey = 0;                                                // pvp���(�̱׵�ũ)
    public int successGrade = 0;                                               // ���¼������(enum)
    public int tourRank = 9999;                                                // ��ʸ�Ʈ���� 

    public void SendCS_UserNotify_Item(Shared.eNotifyType notifyType, Shared.eClothesGrade itemGrade, string itemNameKey, int winCount, string tourNameKey, int pvpGradeKey, int successGrade, int tourRank)
    {
        if (this.CheckAliveAndReconnect() == false)
            return;

        ChatServer.UserNotifyClass notify = new ChatServer.UserNotifyClass();

        notify.notifyType = notifyType;
        notify.itemGrade = itemGrade;
        notify.itemNameKey = itemNameKey;
        notify.winCount = winCount;
        notify.tourNameKey = tourNameKey;
        notify.pvpGradeKey = pvpGradeKey;
        notify.successGrade = successGrade;
        notify.tourRank = tourRank;

        this.m_ChatClient.SendCS_UserNotify(notify);
    }

    public void SendCS_UserNotify_PvpGradeUp(int pvpGradeKey)
    {
        if (this.CheckAliveAndReconnect() == false)
            return;

        // Only grade keys of 41 and above are announced; lower grades send nothing.
        if(pvpGradeKey >= 41)
        {
            ChatServer.UserNotifyClass notify = new ChatServer.UserNotifyClass();
            notify.notifyType = Shared.eNotifyType.PVP_GRADE_UP;
            notify.pvpGradeKey = pvpGradeKey;
            this.m_ChatClient.SendCS_UserNotify(notify);
        }
        
    }

}
