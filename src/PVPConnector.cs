/*
 * Keeps one TCP link to a PVP game server for a Unity client. It opens the link, runs a login and
 * reconnect state machine once per frame, and routes incoming packets to handlers by sub code.
 * Update takes at most one queued packet per frame while connected and passes it to ProcessPacket,
 * which calls the static m_ProcessFunc handler (filled in Awake) or the registered process
 * callback. Update also runs the heartbeat and init timers, then calls the Login_processFunc entry
 * for m_PVPStatus. Connect blocks until a socket opens or every attempt fails, then builds a
 * PVPClient and sends CS_Init; a successful SC_Login sets m_Initialized. Handlers write game state
 * into CommonDataCenter and change scenes or popups. Every Send* request except the keepalive
 * passes through CheckAliveAndReconnect first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;
using NetLib;
using PVPServer;
using Shared;
using LitJson;

/// <summary>
/// Acts as the packet sequence allocator for its own PVPClient: Connect hands this object to
/// SetSeqAllocator, so GetPacketSeq numbers the outgoing packets.
/// </summary>
public class PVPConnector : MonoBehaviour, PVPNetwork.PacketSeqAllocator
{
    /// <summary>
    /// Holds "ip:port" of the latest Connect call and is set before any socket attempt, so it names
    /// the target even when the attempt fails. ReconnectToServer splits it on ':' and SC_Login
    /// compares it with CommonDataCenter.m_ConnectedServerIP.
    /// </summary>
    public string m_ServerID = string.Empty;
    private static PVPConnector	_instance = null;
    /// <summary>
    /// LoginProcessLoginCheck gives up once m_ConnectRetryCount passes this value. RECONNECT_START
    /// zeroes the count, so checks 1 and 2 retry and check 3 abandons the reconnect.
    /// </summary>
    readonly int MAX_LOGIN_RETRY_COUNT = 2;

    /// <summary>
    /// Built fresh by every Connect that opens a socket. It is null before the first connect and
    /// after Reset, which is why IsAlive and Disconnect test it for null.
    /// </summary>
    public PVPNetwork.PVPClient m_PVPClient;

    /// <summary>
    /// Becomes true only once a socket is open and the client is built. Update handles packets and
    /// timers only while this is true.
    /// </summary>
    public bool m_Connect = false;
    /// <summary>
    /// Set when Connect fails with a SocketException and cleared at the start of every Connect.
    /// </summary>
    public bool m_SocketException = false;
    /// <summary>
    /// Set by a successful SC_Login. Until then Update resends CS_Init on a timer; after it, Update
    /// runs the heartbeat and link checks instead.
    /// </summary>
    public bool m_Initialized = false;
    /// <summary>
    /// Set at the start of Connect and cleared as soon as any SC_Login packet is handled, even one
    /// that fails to parse.
    /// </summary>
    public bool m_WhileConnect = false;

    /// <summary>
    /// Set by any parsed SC_CreateRoom, whatever its error code, and cleared by any parsed
    /// SC_LeaveRoom.
    /// </summary>
    public bool m_RoomCreate = false;

    /// <summary>
    /// Counts the init timeouts seen while not initialized; on reaching MAX_AUTH_COUNT it goes back
    /// to zero and Update switches servers.
    /// </summary>
    private int authTryCount = 0;

    /// <summary>
    /// Room to join once login on a newly chosen server succeeds. A positive value makes SC_Login
    /// send the join instead of running SuccessAction, and the value then resets to 0 with slot -1.
    /// </summary>
    public long m_AnotherServerRoomNum;
    public int m_AnotherServerSlotIndex;
    /// <summary>
    /// The pending battle reconnect request, built from the stored room and game ids by
    /// ReconnectProcess or SC_Login. It is cleared when reconnecting is abandoned or a random
    /// server is chosen instead.
    /// </summary>
    public CS_BattleReconnectReq m_ReconnectPacket;
    /// <summary>
    /// A one-shot action run after the next successful login and then cleared. If LoginCheck gives
    /// up while it is set, it is dropped and a popup shows instead.
    /// </summary>
    public System.Action SuccessAction;

    /// <summary>
    /// Replaced by the server list in each keepalive response; a non-empty list also overwrites the
    /// zone's PVP endpoint list.
    /// </summary>
    public List<ConnectedServerInfo> m_ServerInfoList = new List<ConnectedServerInfo>();

    /// <summary>
    /// A static table of 100 handlers indexed by packet sub code, shared by all instances.
    /// ProcessPacket drops any sub of 100 or more before it indexes the table.
    /// </summary>
    public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];

    /// <summary>
    /// While true, Update stops taking packets from the client queue; each Connect that succeeds
    /// sets it back to false.
    /// </summary>
    public bool PendingProcessPacket
    {
        get;
        set;
    }

    /// <summary>
    /// Finds an existing PVPConnector in the scene, or creates a GameObject to hold one. Its Awake
    /// then fills both static tables and keeps the object alive across scene loads.
    /// </summary>
    static public PVPConnector Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PVPConnector)) as PVPConnector;
                if (_instance == null)
                {
                    _instance = new GameObject("PVPConnector").AddComponent<PVPConnector>();
                }
            }
            return _instance;
        }
    }

    public void SetPendingProcessPacket(bool pending)
    {
    }

    public delegate void PacketProcessFunc(string message);

    #region Process Login 
    /// <summary>
    /// The login and reconnect states. Update calls the handler for the current state on every
    /// frame; MAX only sizes the handler table.
    /// </summary>
    public enum ePVPLOGINSTATUS
    {
        NONE = 0,
        RECONNECT_START ,
        LOGIN_CHECK ,
        DO_LOGIN ,
        LOGIN ,
        DISCONNECT ,
        MAX
    }
    /// <summary>
    /// Defaults to NONE, whose handler does nothing, so the state machine stays idle until
    /// something sets another state.
    /// </summary>
    private ePVPLOGINSTATUS m_PVPStatus;

    public delegate void GL_Process();
    /// <summary>
    /// A static handler table indexed by ePVPLOGINSTATUS. Awake fills every slot below MAX, and
    /// Update calls the current slot each frame.
    /// </summary>
    static public GL_Process[] Login_processFunc = new GL_Process[(int)ePVPLOGINSTATUS.MAX];

    #endregion

    #region Field of LoginProcess
    /// <summary>
    /// Reset by RECONNECT_START and raised on each LOGIN_CHECK pass; see MAX_LOGIN_RETRY_COUNT.
    /// </summary>
    private int m_ConnectRetryCount = 0;
    private float loginWaitTime = 0f;
    /// <summary>
    /// Raised at the start of each Connect and zeroed only after a socket opens. So it counts the
    /// failed connects in a row that CheckReconnect limits while in game.
    /// </summary>
    private int m_TotalReConnectCount = 0;
    #endregion
    #region Field of Sequence Control
    /// <summary>
    /// The number of socket attempts per Connect call. Each attempt waits up to 10 seconds, so one
    /// call can block its caller for about 30 seconds.
    /// </summary>
    static private readonly int MAX_CONNECT_COUNT = 3;
    static private readonly int MAX_AUTH_COUNT = 3;
    /// <summary>
    /// The packet sequence counter. Connect sets it to 0, and GetPacketSeq adds one before
    /// returning it.
    /// </summary>
    private NMSGSV.CSecureVar<long> m_pvpPacketSequence = new NMSGSV.CSecureVar<long>();
    /// <summary>
    /// The endpoint of the last Connect that opened a socket. ConnectToRandomServer prefers it over
    /// a random pick. Disconnects, refused connects, login refusals and dead servers reset it.
    /// </summary>
    private ServerConnectInfo m_LastestConnInfo = new ServerConnectInfo();
    /// <summary>
    /// Set when the link drops during an in-game PVP match. LoginCheck uses it to pick its give-up
    /// path: a popup leading to the login scene, or a quiet cleanup.
    /// </summary>
    public bool m_bReconnectGame;
    #endregion

    /// <summary>
    /// Reads through Instance, so the first read can create the connector object.
    /// </summary>
    static public bool isConnected
    {
        get
        {
            return Instance.m_Connect;
        }
    }

    /// <summary>
    /// Returns the next number in sequence. After Connect sets the counter to 0, the first call
    /// returns 1, the next returns 2, and so on.
    /// </summary>
    public long GetPacketSeq()
    {
        m_pvpPacketSequence.Set(m_pvpPacketSequence.Get() + 1);
        return m_pvpPacketSequence.Get();
    }

    /// <summary>
    /// A static multicast fallback that ProcessPacket uses for sub codes that have no handler in
    /// the table. Packets routed here do not reset the heartbeat watch.
    /// </summary>
    static System.Action<NetLib.Packet> m_ProcessCallBack = null;

    static public void AddProcessCallBack(System.Action<NetLib.Packet> action)
    {
        m_ProcessCallBack += action;
    }

    static public void RemoveProcessCallBack(System.Action<NetLib.Packet> action)
    {
        m_ProcessCallBack -= action;
    }

    /// <summary>
    /// Drops every registered process callback at once, unlike the overload that removes one
    /// delegate.
    /// </summary>
    static public void RemoveProcessCallBack()
    {
        m_ProcessCallBack = null;
    }

    /// <summary>
    /// Invoked only by ProcessSC_Disconnected. ConnectToAnotherServer holds it aside while it swaps
    /// servers, then puts it back.
    /// </summary>
    static System.Action m_DisconnectCallBack = null;

    static public void AddDisconnectCallBack(System.Action action)
    {
        m_DisconnectCallBack += action;
    }

    static public void RemoveDisconnectCallback(System.Action action)
    {
        m_DisconnectCallBack -= action;
    }

    static public void RemoveDisconnectCallBack()
    {
        m_DisconnectCallBack = null;
    }

    public void OnConnected()
    {
    }

    /// <summary>
    /// Connection calls this and it is also added to the client's m_DisconnectEvent. It clears both
    /// link flags and forgets the last endpoint, so the next ConnectToRandomServer does not reuse
    /// that server.
    /// </summary>
    public void OnDisconnected()
    {
        m_Connect = false;
        m_Initialized = false;
        m_LastestConnInfo.Reset();
    }

    /// <summary>
    /// Handles the server's disconnect packet. It clears the link flags, which stops Update from
    /// taking packets, but keeps m_LastestConnInfo, then runs any registered disconnect callbacks.
    /// </summary>
    public void ProcessSC_Disconnected(string message)
    {
        m_Connect = false;
        m_Initialized = false;

        if (m_DisconnectCallBack != null)
        {
            m_DisconnectCallBack();
        }
    }

    /// <summary>
    /// Ignores the message body and shows a popup whose confirm action goes to the login scene.
    /// </summary>
    public void ProcessSC_KickUserByOpNoti(string message)
    {
        PopupManager.ViewPopup1(Localization.Get("POPUP1_44"), new System.Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue, true);
    }

    /// <summary>
    /// Any packet handled through the table resets heartbeatWatch. From 20 seconds Update sends a
    /// keepalive, and at 40 seconds it quits the link.
    /// </summary>
    static readonly float heartbeatPeriod = 20.0f;
    static readonly float acceptableHeartbeatPeriod = 40.0f;
    float heartbeatWatch = 0f;

    /// <summary>
    /// Before login succeeds, Update resends CS_Init after each 5-second wait without a login.
    /// </summary>
    static readonly float initializeThreshold = 5.0f;
    float initializeWatch = 0f;




    #region Process2 Packet
    /// <summary>
    /// Called from Update, so at most one packet is processed per frame. It does nothing before the
    /// first Connect.
    /// </summary>
    void ProcessPacketQueue()
    {
        if (m_PVPClient == null)
        {
            return;
        }

        NetLib.Packet tempPacket = m_PVPClient.GetPacketFromQueue();
        if (tempPacket != null)
        {
            ProcessPacket((NetLib.Packet)tempPacket);
        }
    }

    /// <summary>
    /// Dispatches by sub code: a table handler first, then the fallback callback, else a log line.
    /// Only the table path resets the heartbeat, so packets seen only by callbacks do not count as
    /// liveness.
    /// </summary>
    private void ProcessPacket(NetLib.Packet packet)
    {
        if (packet.m_SUB >= 100)
        {
            return;
        }

        if (m_ProcessFunc[packet.m_SUB] != null)
        {
            heartbeatWatch = 0f;
            m_ProcessFunc[packet.m_SUB](packet.m_Message);
        }
        else if(m_ProcessCallBack != null)
        {
            m_ProcessCallBack(packet);
        }
        else
        {
            // Neither a handler nor a callback exists, so the sub code is logged in red and the
            // packet is dropped.
            NSUtils.Log(System.String.Format("��Ŷ: {0} ó���� ����.!!", packet.m_SUB), eHTMLColor.red, 15);
        }
    }
    #endregion

    #region Packet Process OP LOGIN 
    void LoginProcessNone()
    {
    }

    /// <summary>
    /// Starts a reconnect round with a fresh retry count and tries at once; ReconnectProcess leaves
    /// the state at LOGIN or LOGIN_CHECK.
    /// </summary>
    void LoginProcessReconnectStart()
    {
        m_ConnectRetryCount = 0;
        ReconnectProcess();
    }
    void LoginProcessLoginCheck()
    {        
        // Each pass through LOGIN_CHECK uses up one retry; see MAX_LOGIN_RETRY_COUNT for the
        // count.
        m_ConnectRetryCount++;
        if (m_ConnectRetryCount > MAX_LOGIN_RETRY_COUNT)
        {
            SetPVPStatus(ePVPLOGINSTATUS.NONE);
            // Removes the failing endpoint from the zone's PVP list so later random picks skip it,
            // then forgets it.
            if(m_LastestConnInfo.IsValid){
                GameServerInfo.RemovePvpEndpontFromList(GameServerInfo.GetServiceZone(), m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
                m_LastestConnInfo.Reset();
            }

            // When the link dropped in the middle of a game, the player is sent to the login scene
            // through a popup.
            if (m_bReconnectGame == true)
            {
                string message = Localization.Get("POPUP1_5");
                m_bReconnectGame = false;
                PopupManager.ViewPopup1(message, new System.Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue,true);
            }
            else
            {
                // Outside a game the attempt ends quietly: the loading overlay hides, the pending
                // reconnect request is dropped, and a popup appears only if a login action was
                // waiting.
                LoadingPanelManager.HideTransparent("SC_Reconnect");
                m_bReconnectGame = false;
                m_ReconnectPacket = null;
                if (SuccessAction != null)
                {
                    SuccessAction = null;
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_7"), null, PopupColorType.Yellow, false);
                }
            }
        }
        else
        {
            // DO_LOGIN is set first, but ReconnectProcess replaces it with LOGIN or LOGIN_CHECK
            // before it returns.
            SetPVPStatus(ePVPLOGINSTATUS.DO_LOGIN);
            ReconnectProcess();
        }
    }

    /// <summary>
    /// Rejoins the remembered server with the room and game ids in CommonDataCenter when
    /// ReconnectToGame holds; otherwise it picks a server through ConnectToRandomServer.
    /// </summary>
    private void ReconnectProcess()
    {
        if (ReconnectToGame == true)
        {
            m_ReconnectPacket = new CS_BattleReconnectReq();
            m_ReconnectPacket.m_SeqRoomID = CommonDataCenter.m_ConnectedRoomIndex;
            m_ReconnectPacket.m_SeqGameID = CommonDataCenter.m_ConnectedGameIndex;
            ReconnectToServer(m_ReconnectPacket, m_ServerID);
        }
        else
        {
            m_ReconnectPacket = null;
            ConnectToRandomServer();
        }
        // Connect is synchronous, so IsAlive already shows whether this attempt worked. On success
        // the client resends its unanswered requests; on failure the next frame runs LoginCheck.
        if (IsAlive == true)
        {
            SetPVPStatus(ePVPLOGINSTATUS.LOGIN);
            m_PVPClient.ResendPacket();
        }
        else
        {
            SetPVPStatus(ePVPLOGINSTATUS.LOGIN_CHECK);
        }
    }

    /// <summary>
    /// Loads the scene named Scene_MainGlobal through SceneChanger.
    /// </summary>
    void GotoMain()
    {
        SceneChanger.instance.LoadLevel("Scene_MainGlobal");
    }

    /// <summary>
    /// The handler for DO_LOGIN. A live link moves to LOGIN; otherwise the state moves to
    /// DISCONNECT.
    /// </summary>
    void LoginProcessDoLogin()
    {
        if (IsAlive == true)
        {
            SetPVPStatus(ePVPLOGINSTATUS.LOGIN);
            return;
        }
        // Connect has already returned, so a failed one goes through the reconnect check, as a
        // lost link does.
        SetPVPStatus(ePVPLOGINSTATUS.DISCONNECT);
    }
    /// <summary>
    /// The steady state. It stays in LOGIN until the client reports the link dead, then hands over
    /// to DISCONNECT, which runs CheckReconnect on the next frame.
    /// </summary>
    void LoginProcessLogin()
    {
        if (!IsAlive)
        {
            SetPVPStatus(ePVPLOGINSTATUS.DISCONNECT);
        }
    }
    /// <summary>
    /// Decides whether to start a reconnect. During an in-game PVP match, more than three failed
    /// connects in a row (a count of 4) bring up a popup leading to the login scene. Elsewhere a
    /// reconnect starts whenever PVP is available. If nothing is chosen the state is left
    /// unchanged.
    /// </summary>
    private void CheckReconnect()
    {
        if (CommonDataCenter.GameMode == eGameMode.PvpModeGame && Application.loadedLevelName == "Scene_InGameGlobal")
        {
            if (m_TotalReConnectCount > 3)
            {
                PopupManager.ViewPopup1(Localization.Get("POPUP1_1"), new System.Action(SceneChanger.instance.GoToLoginScene),PopupColorType.Blue, true);
            }
            else
            {
                if (GameServerInfo.serverInfo.pvpAvailable == true)
                {
                    SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
                }
            }
        }
        else
        {
            if (GameServerInfo.serverInfo.pvpAvailable == true)
            {
                SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
            }
        }
    }
    void LoginProcessDisconnect()
    {
        CheckReconnect();
    }
    #endregion

    #region debug function
    /// <summary>
    /// Fills both static tables and marks the object to survive scene loads. Packets can only be
    /// routed after this has run.
    /// </summary>
    void Awake()
    {
        Login_processFunc[(int)ePVPLOGINSTATUS.NONE] = LoginProcessNone;
        Login_processFunc[(int)ePVPLOGINSTATUS.RECONNECT_START] = LoginProcessReconnectStart;
        Login_processFunc[(int)ePVPLOGINSTATUS.DO_LOGIN] = LoginProcessDoLogin;
        Login_processFunc[(int)ePVPLOGINSTATUS.LOGIN] = LoginProcessLogin;
        Login_processFunc[(int)ePVPLOGINSTATUS.LOGIN_CHECK] = LoginProcessLoginCheck;
        Login_processFunc[(int)ePVPLOGINSTATUS.DISCONNECT] = LoginProcessDisconnect;

        // Each index is the sub code a packet carries; ProcessPacket reads m_ProcessFunc[m_SUB]
        // directly, so an index must match the sub code of the packet its handler parses.
        m_ProcessFunc[8] = ProcessSC_Reconnect;
        m_ProcessFunc[3] = ProcessSC_KeepConnection;
        m_ProcessFunc[5] = ProcessSC_Login;
        m_ProcessFunc[6] = ProcessSC_Login_Notify;
        m_ProcessFunc[45] = ProcessSC_IngameNotify;
        m_ProcessFunc[17] = ProcessSC_CreateRoom;
        m_ProcessFunc[25] = ProcessSC_RoomInfo;
        m_ProcessFunc[49] = ProcessSC_ChattingNotify;
        m_ProcessFunc[22] = ProcessSC_LeaveRoom;
        m_ProcessFunc[38] = ProcessSC_EndGameNotify;
        
        m_ProcessFunc[10] = ProcessSC_Disconnected;
        m_ProcessFunc[63] = ProcessSC_KickUserByOpNoti;
        m_ProcessFunc[64] = ProcessSC_NotifyBroadcast;
        
        // Keeps the connector and its link alive across the scene loads that many handlers here
        // trigger.
        GameObject.DontDestroyOnLoad(this);
    }
    #endregion

    #region PVP Message Process Function
    /// <summary>
    /// Restores a running PVP match from the server's reconnect reply. It writes mode, timing,
    /// scores and players into CommonDataCenter, then loads the in-game scene when the match state
    /// needs it.
    /// </summary>
    public void ProcessSC_Reconnect(string message)
    {
        try
        {
            // Parses with the PacketManager asy and compressCD values and a final argument of
            // true, as the login and keepalive handlers do. The room, chat and game-end handlers
            // pass false.
            SC_BattleReconnectRes packet = JsonMapper.ToPacketObject<SC_BattleReconnectRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet == null)
            {
                LoadingPanelManager.HideTransparent("SC_Reconnect");
                return;
            }


            // Any error shows a popup; ERR_STATE_NOT_ALLOW gets its own message, and other codes
            // are formatted into a generic one. The loading overlay is hidden before returning.
            if (packet.m_ErrorCode != ePVPErrorCode.NONE)
            {
                switch (packet.m_ErrorCode)
                {
                    case ePVPErrorCode.ERR_STATE_NOT_ALLOW:
                        {
                            PopupManager.ViewPopup1(Localization.Get("ERR_JOINROOM_NOTHAVE_ROOM"), null, PopupColorType.Blue, false);
                        }
                        break;
                    default:
                        {
                            PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_NOT_FOUND_ERRCODE"), packet.m_ErrorCode), null, PopupColorType.Blue, false);
                        }
                        break;
                }
                LoadingPanelManager.HideTransparent("SC_Reconnect");
                return;
            }

            // Clears any stored game-end result so an earlier match's result is not used for the
            // restored one.
            CommonDataCenter.m_PVPEndGame = null;
            
            CommonDataCenter.m_IsReconnect = true;
            CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;
            CommonDataCenter.GameMode = eGameMode.PvpModeGame;
            CommonDataCenter.m_BattleGameType = packet.m_GameType;
            CommonDataCenter.m_PVPLimitTime = packet.m_GameTime;
            CommonDataCenter.m_PVPModeData.m_LimitTimeMins = packet.m_GameTime;

            // The deadline is the local clock plus m_GameTime minutes; a game time of 10 gives a
            // deadline ten minutes after this packet is handled.
            CommonDataCenter.m_PVPLimitDateTime = System.DateTime.Now.AddMinutes(packet.m_GameTime);
            
            SoundManager.StopBGMLobby();

            CommonDataCenter.m_PVPBotDataCachingList.Clear();

            CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;

            // Shot progress, wind and hole scores come from m_TransitSceneData rather than from
            // this packet.
            CommonDataCenter.m_progressGameInfo = ShotProgress_Secure.OriginToSecure(CommonDataCenter.m_TransitSceneData.shot_info);
            CommonDataCenter.game_environment.wind_dir = CommonDataCenter.m_TransitSceneData.shot_info.shot_init.wind_dir;
            CommonDataCenter.game_environment.wind_speed = CommonDataCenter.m_TransitSceneData.shot_info.shot_init.wind_speed;
            CommonDataCenter.m_progressHoleScore = CommonDataCenter.m_TransitSceneData.progress_hole_score.Clone();

            CommonDataCenter.m_LastShotInfo.Set(
                CommonDataCenter.m_TransitSceneData.shot_info.shot_init.start_x,
                CommonDataCenter.m_TransitSceneData.shot_info.shot_init.start_y,
                CommonDataCenter.m_TransitSceneData.shot_info.shot_init.start_z,
                CommonDataCenter.m_TransitSceneData.shot_info.shot_result
            );

            CommonDataCenter.m_PVPModeData.SetThemeCode(packet.m_Theme);
            CommonDataCenter.m_TotalHoleCount = packet.m_HoleCount;

            CommonDataCenter.m_PVPUserInfoUI_ItemList = packet.m_MemberList;
            // Takes the member list from the packet and decrypts each non-empty profile URL with
            // m_infoAsy.
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                PVPUserInfoUI_Item userinfo = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                if (userinfo.profileImageUrl != string.Empty)
                {
                    userinfo.profileImageUrl = PacketEncrypt.AES_decrypt(userinfo.profileImageUrl, CommonDataCenter.m_infoAsy);
                }


                if (userinfo.userNickname == CommonDataCenter.m_userInfo.gameNick)
                {
                    // Rebuilds this player's results for each finished hole. For example, with 3
                    // holes and 2 finished, j=0 and j=1 each add an entry with score[j] and
                    // count[j], then j=2 writes the packet's gold and exp totals onto entry 1 and
                    // stops. With 0 finished holes nothing is added.
                    for (int j = 0; j < CommonDataCenter.m_TotalHoleCount; j++)
                    {
                        if (j < packet.m_FinishHoleCount)
                        {
                            SC_UserEndHoleNotiAll scEndHoleData = new SC_UserEndHoleNotiAll();
                            
                            scEndHoleData.m_EndHoleUserCode = userinfo.userCode;
                            scEndHoleData.m_RoomSlotNumber = 0;
                            scEndHoleData.m_CurrentHoleCount = j;
                            scEndHoleData.m_CurrentMapIndex = j;
                            scEndHoleData.m_HoleScore = userinfo.score[j];
                            scEndHoleData.m_ShotScore = userinfo.count[j];
                            scEndHoleData.m_GainGold = 0;
                            scEndHoleData.m_GainExp = 0;

                            CommonDataCenter.arrMyEndHoleScore.Add(scEndHoleData);

                            CommonDataCenter.m_PVPModeData.m_ShotCount = 1;
                            for (int k = 0; k < userinfo.count.Count; k++)
                            {
                                if (userinfo.count[k] < 0)
                                {
                                    continue;
                                }
                                CommonDataCenter.m_PVPModeData.m_ShotCount += (byte)userinfo.count[k];
                            }
                        }
                        else
                        {
                            if (j == 0)
                            {
                                break;
                            }
                            ((SC_UserEndHoleNotiAll)CommonDataCenter.arrMyEndHoleScore[j - 1]).m_GainGold = packet.m_SumGainGold;
                            ((SC_UserEndHoleNotiAll)CommonDataCenter.arrMyEndHoleScore[j - 1]).m_GainExp = packet.m_SumGainExp;
                            break;
                        }
                    }
                }
            }

            CommonDataCenter.Provider.SetMapIndices(packet.m_MapIDs);
            CommonDataCenter.Provider.FinishHoleCount = packet.m_FinishHoleCount;

            // Indexes the score and shot arrays at m_FinishHoleCount, the hole in play, so each
            // array needs more entries than the finished-hole count. A shorter array throws, and
            // the catch below reports it.
            CommonDataCenter.m_PVPModeData.m_HoleScore = packet.m_HoleScore[packet.m_FinishHoleCount];
            CommonDataCenter.m_PVPModeData.m_ShotCount = (byte)packet.m_ShotCount[packet.m_FinishHoleCount];
            CommonDataCenter.m_PVPModeData.m_SumGainExp = packet.m_SumGainExp;
            CommonDataCenter.m_PVPModeData.m_SumGainGold = packet.m_SumGainGold;
            CommonDataCenter.m_PVPModeData.m_SumShotScore = packet.m_SumShotScore;
            CommonDataCenter.m_PVPModeData.m_SumShotCount = packet.m_SumShotCount;
            CommonDataCenter.m_PVPState = packet.m_GameState;

            // Loads the in-game scene for a running game, or for a READY match with at most 2
            // finished holes. For example, READY after 3 holes does not load it.
            if (CommonDataCenter.m_PVPState == eRoomGameState.GAME ||
                (CommonDataCenter.m_PVPState == eRoomGameState.READY && CommonDataCenter.Provider.FinishHoleCount <= 2))
            {
                if (Application.loadedLevelName != "Scene_InGameGlobal")
                {
                    SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
                }
            }

            LoadingPanelManager.HideTransparent("SC_Reconnect");
        }
        catch(Exception e)
        {
            // Parse or state errors are sent as an error report tagged with the handler name
            // instead of being rethrown.
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_Reconnect", errStr);
            return;
        }
    }

    /// <summary>
    /// Handles the keepalive reply. The heartbeat watch was already reset by ProcessPacket, and the
    /// server list it carries refreshes the zone's endpoint list.
    /// </summary>
    public void ProcessSC_KeepConnection(string message)
    {
        try
        {
            SC_KeepAliveRes packet = JsonMapper.ToPacketObject<SC_KeepAliveRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet == null)
                return;

            m_ServerInfoList = packet.m_ServerList;

            if (m_ServerInfoList != null && m_ServerInfoList.Count > 0)
            {
                GameServerInfo.OverwritePvpEndpointList(
                    GameServerInfo.GetServiceZone(),
                    m_ServerInfoList
                );
            }
        }
        catch (Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_KeepConnection", errStr);
        }
            // Runs after the try, so the init timer resets even when parsing throws.
            initializeWatch = 0f;
    }

    /// <summary>
    /// Handles the login reply. Errors lead to another server or back to login; success marks the
    /// link ready, then runs one pending follow-up: a room join, a one-shot action, or an in-game
    /// reconnect.
    /// </summary>
    public void ProcessSC_Login(string message)
    {
        // Cleared before parsing, so even a reply that cannot be read ends the connecting phase.
        m_WhileConnect = false;

        try
        {
            SC_BattleLoginRes packet = JsonMapper.ToPacketObject<SC_BattleLoginRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet == null)
                return;

            if (packet.m_ErrorCode != ePVPErrorCode.NONE)
            {
                switch (packet.m_ErrorCode)
                {
                    // For these refusals the server is dropped from the zone list and forgotten,
                    // and a different server is chosen.
                    case ePVPErrorCode.ERR_CONN_REFUSE_FAILED:
                    case ePVPErrorCode.ERR_CONN_EXCEED_COUNT_LIMITED:
                    case ePVPErrorCode.ERR_STATE_NOT_ALLOW:
                        {
                            if (m_LastestConnInfo.IsValid == true)
                            {
                                GameServerInfo.RemovePvpEndpontFromList(GameServerInfo.GetServiceZone(), m_LastestConnInfo.IP, m_LastestConnInfo.PORT);
                                m_LastestConnInfo.Reset();
                            }
                            Disconnect();
                            ConnectToRandomServer();
                        }
                        break;
                    default:
                        {
                            // For any other error, a player in the middle of a match is sent to
                            // the login scene; otherwise the connector simply picks another
                            // server.
                            if (ReconnectToGame == true)
                            {
                                string message1 = Localization.Get("POPUP1_5");
                                PopupManager.ViewPopup1(message1, new System.Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Blue,true);
                            }
                            else
                            {
                                Disconnect();
                                ConnectToRandomServer();
                            }
                        }
                        break;
                }
                return;
            }

            // From here Update watches the heartbeat instead of resending CS_Init.
            m_Initialized = true;

            // A pending join on another server takes priority. SuccessAction is not run in this
            // path and stays set for a later login.
            if (m_AnotherServerRoomNum > 0)
            {
                SendEnterRoom(m_AnotherServerRoomNum, m_AnotherServerSlotIndex);
                m_AnotherServerRoomNum = 0;
                m_AnotherServerSlotIndex = -1;
                return;
            }

            if(SuccessAction != null)
            {
                SuccessAction();
                SuccessAction = null;
            }

            // Asks the server to restore the match when the player is in the in-game scene with
            // positive room and game indices and this server is the one recorded in
            // m_ConnectedServerIP.
            if (CommonDataCenter.GameMode == eGameMode.PvpModeGame && Application.loadedLevelName == "Scene_InGameGlobal" &&
                CommonDataCenter.m_PVPModeData.roomIndex > 0 && CommonDataCenter.m_PVPModeData.gameIndex > 0 && 
                CommonDataCenter.m_ConnectedServerIP == this.m_ServerID )
            {
                Instance.m_ReconnectPacket = new CS_BattleReconnectReq();
                Instance.m_ReconnectPacket.m_SeqRoomID = CommonDataCenter.m_PVPModeData.roomIndex;
                Instance.m_ReconnectPacket.m_SeqGameID = CommonDataCenter.m_PVPModeData.gameIndex;

                SendReconnect(Instance.m_ReconnectPacket);
            }                
        }
        catch(Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_Login", errStr);
            // A login reply that throws is handled like a refusal: the link is closed and another
            // server is chosen.
            Disconnect();
            ConnectToRandomServer();
            return;
        }
    }

    /// <summary>
    /// Handles login notices. Only the duplicate-login code does anything; every other code is
    /// ignored.
    /// </summary>
    public void ProcessSC_Login_Notify(string message)
    {
        try
        {
            SC_BattleLoginNoti packet = JsonMapper.ToPacketObject<SC_BattleLoginNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (packet == null)
                return;

            switch (packet.m_ErrorCode)
            {
                case ePVPErrorCode.ERR_LOGIN_DUPPLICATED:
                    {
                        // Marks PVP and chat as unavailable. ConnectToRandomServer,
                        // ReconnectToServer and CheckReconnect all check pvpAvailable, so no
                        // reconnect starts; the popup then quits through CallBack_Quit.
                        m_Connect = false;
                        GameServerInfo.serverInfo.pvpAvailable = false;
                        GameServerInfo.serverInfo.chatAvailable = false;
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_43"), new System.Action(CallBack_Quit), PopupColorType.Blue, true);
                        
                    }
                    break;
                default:
                    break;
            }
            return;
        }
        catch (Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_Login_Notify", errStr);
            return;
        }
    }

    /// <summary>
    /// Closes both the PVP and chat links and goes to the login scene.
    /// </summary>
    public void CallBack_Quit()
    {
        PVPConnector.Instance.Disconnect();
        ChatConnector.Instance.Disconnect();
        SceneChanger.instance.GoToLoginScene();
    }

    /// <summary>
    /// Shows server broadcasts that target all countries or this session's country code. Unlike the
    /// other handlers it parses with an empty key and both flags false.
    /// </summary>
    public void ProcessSC_NotifyBroadcast(string message)
    {
        try
        {
            string realString = string.Empty;
            SC_NotifyBroadcast packet = JsonMapper.ToPacketObject<SC_NotifyBroadcast>(message, string.Empty, false, false);

            if(packet != null)
            {
                if(packet.m_Contents.acceptCountry == "ALL" || NMSession.GetInstance().GetCountryCode() == packet.m_Contents.acceptCountry)
                {
                    switch(packet.m_Contents.notifyType) 
                    {
                        // Type 1 shows the contents as they are. Type 2 splits the contents on '.'
                        // and fills the localized format. For example, contents "A.B" with format
                        // "{0} beat {1}" give "A beat B". Other types give an empty string and
                        // show nothing.
                        case 1 :
                            realString = packet.m_Contents.contents;
                            break;
                        case 2: 
                            string[] replaceArray = packet.m_Contents.contents.Split('.');
                            realString = string.Format(Localization.Get( packet.m_Contents.localizationKey), replaceArray);
                            break;
                    }

                    if(!string.IsNullOrEmpty(realString))
                    {
                        StartCoroutine(ViewInGameNotify(realString));
                    }
                    
                }                
            }
        }
        catch(Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_NotifyBroadcast", errStr);
        }
    }

    /// <summary>
    /// Formats in-game notices from a localization key and the packet's first two parameters.
    /// FINISH_HOLE is shown only when exactly two parameters are present.
    /// </summary>
    public void ProcessSC_IngameNotify(string message)
    {
        try
        {
            SC_IngameNotiAll packet = JsonMapper.ToPacketObject<SC_IngameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
            if(packet != null)
            {
                string realString = string.Empty;


                switch(packet.m_Type)
                {
                    case IngameNotifyType.FINISH_HOLE:
                        if(packet.m_Params.Count == 2)
                        {
                            realString = string.Format(Localization.Get(packet.m_NotiMessageKey), packet.m_Params[0], packet.m_Params[1]);
                        }
                        break;
                    case IngameNotifyType.SERVICE_CHECK:
                        realString = string.Format(Localization.Get(packet.m_NotiMessageKey), packet.m_Params[0], packet.m_Params[1]);
                        break;
                }
                if (!string.IsNullOrEmpty(realString))
                {
                    StartCoroutine(ViewInGameNotify(realString));
                }
            }
        }
        catch (Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_IngameNotify", errStr);
        }
    }

    /// <summary>
    /// Waits in one-second steps while any Popup_InGameNotify exists, so a notice shows only once
    /// the screen has none. The text also goes to the lobby chat as a system message when that
    /// panel exists.
    /// </summary>
    IEnumerator ViewInGameNotify(string s)
    {
        while (GameObject.FindObjectOfType<Popup_InGameNotify>() != null)
        {
            yield return new WaitForSeconds(1f);
        }
        PopupManager.ViewInGameNotifyTop(s);

        UIPanel mainChatpanel = PanelManager.GetPanel("Main_LobbyChat");
        if (mainChatpanel != null)
        {
            Panel_LobbyChat LobbyChatPanel = mainChatpanel.GetComponent<Panel_LobbyChat>();
            if (LobbyChatPanel != null)
            {
                LobbyChatPanel.AddChatMSG(s, eChatMsgType.SYSTEM);
            }
        }
    }

    /// <summary>
    /// Marks a room as created for any parsed reply. A non-NONE error code shows a popup with the
    /// code; success changes nothing else.
    /// </summary>
    public void ProcessSC_CreateRoom(string message)
    {
        try
        {
            SC_CreateRoomRes packet = JsonMapper.ToPacketObject<SC_CreateRoomRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);

            if (packet == null)
                return;

            m_RoomCreate = true;

            if (packet.m_ErrorCode == ePVPErrorCode.NONE)
            {
            }
            else
            {
                PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_CREATE_ROOM_ERRCODE"), packet.m_ErrorCode), null, PopupColorType.Blue, false);
            }
        }
        catch (Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_CreateRoom", errStr);
        }

    }

    /// <summary>
    /// Handles room info. An error code sends a leave-room request. Otherwise the user list is
    /// rebuilt from the packet's players, with the master flagged by slot number, and the PVP main
    /// scene is loaded or, if already open, updated.
    /// </summary>
    private void ProcessSC_RoomInfo(string message)
    {
        try
        {
            SC_RoomInfoRes packet = JsonMapper.ToPacketObject<SC_RoomInfoRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);

            if (packet == null)
                return;

            if (packet.m_ErrorCode != ePVPErrorCode.NONE)
            {
                Instance.SendLeaveRoom();
            }
            else
            {
                CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;

                CommonDataCenter.m_PVPRoomIndex = packet.m_SeqRoomID;
                CommonDataCenter.Provider.SetMapIndices(packet.m_MapIDs);
                CommonDataCenter.Provider.SetThemeCodeIndex(packet.m_Theme);
                CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();

                for (int i = 0; i < packet.m_Players.Count; i++)
                {
                    RoomUserInfo player_ = packet.m_Players[i];
                    PVPUserInfoUI_Item userInfoItem = new PVPUserInfoUI_Item();
                    userInfoItem.slotNum = player_.slotnum;
                    userInfoItem.userCode = player_.ucode;
                    userInfoItem.exp = player_.exp;
                    userInfoItem.userNickname = player_.nick;
                    userInfoItem.profileImageUrl = player_.profile;
                    userInfoItem.prizeMoney = player_.prizemoney;
                    userInfoItem.rank_grade = player_.prizegrade;
                    userInfoItem.stat = player_.status;
                    userInfoItem.is_ready = player_.ready;
                    userInfoItem.is_playing = player_.onplay;
                    userInfoItem.bot = player_.bot;
                    userInfoItem.self = player_.self;
                    userInfoItem.shotResultNotifyQueue = player_.shots;
                    userInfoItem.countryCode = player_.countryCode;
                    userInfoItem.character_info = player_.equips;

                    if (userInfoItem.slotNum == packet.m_MasterSlot)
                    {
                        userInfoItem.is_master = true;
                    }

                    CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(userInfoItem);

                }

                // Outside the PVP main scene this marks the room as a friendly invite and loads
                // that scene. Inside it, the match panels are updated in place according to the
                // game type.
                if (Application.loadedLevelName != "Scene_PVPMainGlobal")
                {
                    CommonDataCenter.m_IsFriendlyInvite = true;
                    SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
                }
                else
                {
                    CommonDataCenter.m_IsFriendlyInvite = false;
                    if (PVP_MainGlobal.instance != null)
                    {

                        if (packet.m_GameType == BattleGameType.MATCH)
                        {
                            PVP_MainGlobal.instance.CallBack_Friendly(true, eFriendlyMatchState.WithChallengers);
                        }
                        else if (packet.m_GameType == BattleGameType.SOCIAL)
                        {
                            PVP_MainGlobal.instance.CallBack_Friendly(true, eFriendlyMatchState.WithFriends);
                        }
                    }

                    for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
                    {
                        if (PVP_FriendlyMatch.instance != null)
                        {
                            PVP_FriendlyMatch.instance.SetUserInfo(CommonDataCenter.m_PVPUserInfoUI_ItemList[i]);
                        }
                    }
                }
                
            }
        }
        catch (Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_RoomInfo", errStr);
        }
    }

    /// <summary>
    /// Handles room chat. Only messages starting with "[CHAT]" and a tab are shown. The text after
    /// the first tab loses its first character; for example, "[CHAT]\t:hi" shows "hi".
    /// </summary>
    private void ProcessSC_ChattingNotify(string message)
    {
        try
        {
            SC_RoomChatNotiAll packet = JsonMapper.ToPacketObject<SC_RoomChatNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);

            if (packet == null)
                return;

            if (packet.m_ErrorCode != ePVPErrorCode.NONE)
            {
                return;
            }

            if (PVP_FriendlyMatch.instance == null)
            {
                return;
            }


            string realString = packet.m_Message;

            if(realString.StartsWith("[CHAT]\t"))
            {
                string[] getString = realString.Split('\t');
                string getMessage = getString[1];
                string chat = string.Format("{0}", getMessage.Substring(1));

                // The message counts as the player's own when the sender's code matches
                // PacketManager's user code.
                eChatMsgType type = eChatMsgType.OTHER_USER;
                if (PacketManager.Instance.userCode.Get() == packet.m_ChatUserCode)
                    type = eChatMsgType.SELF;


                // Looks up the sender's slot in the user list; a sender not found there gets slot
                // -1.
                int slot_index = -1;
                for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
                {

                    if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userCode == packet.m_ChatUserCode)
                    {
                        slot_index = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;
                        break;
                    }
                }

                PVP_FriendlyMatch.instance.AddChatting(slot_index, chat, type);

            }
        }
        catch (Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_RoomChatNotiAll", errStr);
        }
    }

    /// <summary>
    /// Handles leaving a room. It clears the room-created flag and the user list, and resets the
    /// friendly match UI.
    /// </summary>
    void ProcessSC_LeaveRoom(string message)
    {
        try
        {
            SC_LeaveRoomRes packet = JsonMapper.ToPacketObject<SC_LeaveRoomRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
        
            if (packet == null)
                return;

            m_RoomCreate = false;

            // A pending forced move consumes this reply: the flag is cleared and nothing else
            // changes.
            if (SceneChanger.instance.m_bCoercionMoves)
            {
                SceneChanger.instance.m_bCoercionMoves = false;
                return;
            }

            if (packet.m_ErrorCode == ePVPErrorCode.NONE)
            {
                CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();

                switch (packet.m_LeaveType)
                {
                    case PVPLeaveRoomType.ExplicitReq:
                    case PVPLeaveRoomType.CreateRoomButFailed:
                    case PVPLeaveRoomType.JoinRoomButFailed:
                        {
                            // Returns to the PVP main scene for explicit, failed-create and
                            // failed-join leaves, unless that scene is open or a scene load is
                            // already pending in m_strDestLevel.
                            if (!Application.loadedLevelName.Equals("Scene_PVPMainGlobal") && SceneChanger.instance.m_strDestLevel == null)
                            {
                                SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
                            }
                        }
                        break;
                }
                if (PVP_MainGlobal.instance != null)
                {
                    PVP_MainGlobal.instance.CallBack_Friendly(false, eFriendlyMatchState.Nothing);
                }
                CommonDataCenter.m_IsFriendlyInvite = false;
                PanelManager.ShowPanel("PVP_FriendlyMatch", false);
            }
        }
        catch (Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_LeaveRoom", errStr);
        }
    }

    /// <summary>
    /// Stores the game-end result and counts the game. It copies play times to matching users,
    /// updates this player's rank and statistics, marks the progress panel as ended, and raises
    /// mission notifications.
    /// </summary>
    public void ProcessSC_EndGameNotify( string message )
    {
        try
        {
            SC_EndGameNotiAll packet = JsonMapper.ToPacketObject<SC_EndGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
        
            if (packet == null)
                return;

            CommonDataCenter.m_IsGetResultInGame = true;
            CommonDataCenter.m_PVPEndGame = packet;
            CommonDataCenter.m_playGameCount++;

            Shared.UserGameResult myResult = null;
            for (int i = 0; i < packet.m_ListGameResults.Count; i++)
            {
                Shared.UserGameResult userResult = packet.m_ListGameResults[i];

                if(userResult == null)
                {
                    continue;
                }
                
                // This player's result is matched by nickname, while other users are matched by
                // user code.
                if (CommonDataCenter.m_userInfo.gameNick.Equals(userResult.m_UserNick))
                {
                    myResult = userResult;
                }

                for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
                {
                    PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[j];
                    if (item != null && item.userCode == userResult.m_UserCode)
                    {
                        item.m_TotalPlayingTimeSecs = userResult.m_TotalPlayingTimeSecs;
                        item.playHoleCount = userResult.m_PlayHoleCount;
                        break;
                    }
                }
            }

            if (myResult != null)
            {
                CommonDataCenter.m_userInfo.rankPoint = myResult.m_PrizeMoney;
                CommonDataCenter.m_userInfo.golfTournament.playcount = myResult.m_PlayStatistics;
                CommonDataCenter.m_userInfo.golfTournament.consecutive = myResult.m_Consecutive;
            }

            UIPanel progressPanel = PanelManager.GetPanel("InGame_PVPProgress");
            if (progressPanel != null)
            {
                InGame_Popup_PVPProgress progress = progressPanel.GetComponent<InGame_Popup_PVPProgress>();
                if (progress != null)
                {
                    progress.SetPVPEnd(true);
                }
            }
            AppManager.Instance.ReportClearedAchievements(packet.m_ClearedMissionIDs);
            // Sends one event notification for each non-empty mission list: PVP, daily, weekly and
            // progress.
            if (packet.clearedPVPMission.Count > 0)
            { Manager_EventNotify.Instance.Check_Event(eEventNoti_Type.Achieve_PVP, packet.clearedPVPMission); }
            if (packet.clearedDailyMission.Count > 0)
            { Manager_EventNotify.Instance.Check_Event(eEventNoti_Type.Achieve_Daily, packet.clearedDailyMission); }
            if (packet.clearedWeeklyMission.Count > 0)
            { Manager_EventNotify.Instance.Check_Event(eEventNoti_Type.Achieve_Weekly, packet.clearedWeeklyMission); }
            if (packet.m_ClearedMissionIDs.Count > 0)
            { Manager_EventNotify.Instance.Check_Event(eEventNoti_Type.Achieve_Progress, packet.m_ClearedMissionIDs); }
        }
        catch (Exception e)
        {
            string errStr = string.Format("ProcessPacket Exception: {0}", e.Message);
            PacketManager.Instance.SendErrorReport("PVPServer.SC_EndGameNotify", errStr);
        }
    }


    #endregion

    #region BuiltIn PVPClient Class Function
    /// <summary>
    /// Called by Unity every frame. It processes one packet and watches the link while connected,
    /// then always runs the current login-state handler.
    /// </summary>
    void Update()
    {
        if (m_Connect == true)
        {
            if (!PendingProcessPacket)
            {
                ProcessPacketQueue();
            }
            if (m_Initialized == true)
            {
                this.heartbeatWatch += Time.deltaTime;
                // At 40 seconds without a handled packet the link is abandoned through Quit.
                // Between 20 and 40 seconds a keepalive is sent every frame until a reply resets
                // the watch.
                if (this.heartbeatWatch >= acceptableHeartbeatPeriod)
                {
                    Quit();
                }
                else if (this.heartbeatWatch >= heartbeatPeriod)
                {
                    SendKeepConnection();
                }

                // Runs when the link drops after login. In a match it starts a reconnect and adds
                // PvpPacketProcessFunc as a fallback callback. In an active friendly match it
                // waits for the player to confirm a popup. Otherwise it reconnects at once.
                if (IsAlive == false)
                {
                    if (ReconnectToGame == true)
                    {
                        SuccessAction = null;
                        SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
                        AddProcessCallBack(CommonDataCenter.PvpPacketProcessFunc);
                        m_bReconnectGame = true;
                    }
                    else if (PanelManager.PanelVisible("PVP_FriendlyMatch"))
                    {
                        if (PVP_FriendlyMatch.instance != null &&
                            (PVP_FriendlyMatch.instance.GetMatchState() == eFriendlyMatchState.WithChallengers || PVP_FriendlyMatch.instance.GetMatchState() == eFriendlyMatchState.WithFriends))
                        {
                            PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), delegate
                            {
                                CommonDataCenter.m_IsFriendlyInvite = false;

                                if (PVP_MainGlobal.instance != null)
                                {
                                    PVP_MainGlobal.instance.CallBack_Friendly(false, eFriendlyMatchState.Nothing);
                                }

                                SuccessAction = null;
                                SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
                                m_bReconnectGame = false;
                            }, PopupColorType.Yellow,false);
                        }
                    }
                    else
                    {
                        SuccessAction = null;
                        SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
                        m_bReconnectGame = false;
                    }
                }

                // When the PVP server list has changed and no match is running, an offline current
                // server is forgotten, closed and replaced with another one.
                if (GameServerInfo.IsDirtyPVPServer(true) == true && ReconnectToGame == false)
                {
                    if (GameServerInfo.IsOffline(ServerType.PVP, GameServerInfo.GetServiceZone(), m_ServerID))
                    {
                        m_LastestConnInfo.Reset();
                        Disconnect();
                        ConnectToRandomServer();
                    }
                }
            }
            else
            {
                // Before login, CS_Init is resent after each 5-second wait. For example, timeouts
                // at about 5 and 10 seconds resend it, and the third, at about 15 seconds,
                // switches to another server.
                this.initializeWatch += Time.deltaTime;
                if (this.initializeWatch > initializeThreshold)
                {
                    this.initializeWatch = 0f;

                    authTryCount++;
                    if (authTryCount >= MAX_AUTH_COUNT)
                    {
                        authTryCount = 0;
                        Disconnect();
                        ConnectToRandomServer();
                    }
                    else
                    {
                        m_PVPClient.SendCS_Init(PacketManager.Instance.accessToken, PacketManager.Instance.sharedNode);
                    }
                }
            }
        }      
        // Runs whether or not a socket is open, so reconnect states keep working after the link is
        // gone.
        Login_processFunc[(int)m_PVPStatus]();
    }
    #endregion

    #region Data of game state
    /// <summary>
    /// True only in global PVP mode, in the scene Scene_InGameGlobal, with PVP available.
    /// </summary>
    public bool ReconnectToGame
    {
        get {
            bool pvpOnline = true;
            return CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP && Application.loadedLevelName == "Scene_InGameGlobal" && GameServerInfo.serverInfo.pvpAvailable == pvpOnline;
        }
    }

    /// <summary>
    /// Does nothing when the link is alive or PVP is unavailable. Otherwise it chooses a server in
    /// this order: m_ConnectedServerIP, which is used once and then cleared; then a recommended
    /// server that is still listed; then the last endpoint; then a random one. If no valid endpoint
    /// is found it only logs.
    /// </summary>
    public void ConnectToRandomServer()
    {
        if (IsAlive || GameServerInfo.serverInfo.pvpAvailable == false) return;

        ServerConnectInfo recommendConnInfo = ServerConnectInfo.nullObject;

        if (GameServerInfo.serverInfo.useRecommendPVP == true)
        {
            string recommendIPPort = GameServerInfo.RecommendPvpServer;
            if(recommendIPPort != string.Empty)
            {
                recommendConnInfo = new ServerConnectInfo(recommendIPPort);            
            }            
        }
        // A recommendation missing from the list turns recommendations off for later calls as
        // well.
        if (!GameServerInfo.IsPVPExists(recommendConnInfo))
        {
            GameServerInfo.serverInfo.useRecommendPVP = false;
            recommendConnInfo.Reset();
        }

        if (recommendConnInfo.IsValid == false)
        {
            recommendConnInfo = GameServerInfo.GetRandomPVPConnectInfo();
            // The last endpoint takes precedence over the random pick made just above.
            if(m_LastestConnInfo.IsValid == true)
            {
                recommendConnInfo = m_LastestConnInfo;
            }
        }

        if (string.IsNullOrEmpty(CommonDataCenter.m_ConnectedServerIP) == false)
        {
            recommendConnInfo = new ServerConnectInfo(CommonDataCenter.m_ConnectedServerIP);
            CommonDataCenter.m_ConnectedServerIP = string.Empty;
        }

        if (recommendConnInfo.IsValid == true)
        {
            Connect(recommendConnInfo.IP, recommendConnInfo.PORT);
            return;
        }

        // No valid endpoint was found; the attempt ends with a log line and no connect.
        NSUtils.LOOOG("PVP���� ���������� ã�� �� �����ϴ�.");
    }

    /// <summary>
    /// Switches servers without treating the switch as a lost link. The old client's disconnect
    /// event is detached, and the disconnect callbacks are held aside during the close and connect,
    /// then restored.
    /// </summary>
    public void ConnectToAnotherServer(string ip, int port)
    {
        if (m_PVPClient != null)
        {
            m_PVPClient.m_DisconnectEvent = null;
        }

        System.Action action = null;
        if (m_DisconnectCallBack != null)
        {
            action = m_DisconnectCallBack;
            m_DisconnectCallBack = null;
        }

        Disconnect();
        Connect(ip, port);

        m_DisconnectCallBack = action;
    }

    /// <summary>
    /// Reconnects to a server id in "host:port" form. An id without exactly one ':' falls back to
    /// ConnectToRandomServer. It does nothing when the link is alive or PVP is unavailable.
    /// </summary>
    public void ReconnectToServer(CS_BattleReconnectReq packet, string serverId)
    {
        if (IsAlive || GameServerInfo.serverInfo.pvpAvailable == false) return;

        m_ReconnectPacket = packet;
        Disconnect();

        string[] split = serverId.Split(':');
        if (split != null && split.Length == 2)
        {
            Connect(split[0], int.Parse(split[1]));
        }
        else
        {
            ConnectToRandomServer();
        }
    }

    /// <summary>
    /// Blocks while it tries up to MAX_CONNECT_COUNT sockets. On success it builds the client over
    /// the socket, sends CS_Init and records the endpoint. Every failure returns early with
    /// m_Connect false and the status at DO_LOGIN.
    /// </summary>
    private void Connect(string ip, int port)
    {
        m_TotalReConnectCount++;
        int current_try_count = 0;
        SetPVPStatus(ePVPLOGINSTATUS.DO_LOGIN);
        m_WhileConnect = true;
        m_Connect = false;
        m_Initialized = false;
        m_SocketException = false;
        // Resets both timers and the packet sequence, so a new link starts with fresh heartbeat
        // and numbering.
        heartbeatWatch = initializeWatch = 0f;
        m_pvpPacketSequence.Set(0);        

        Socket temp = null;

        m_ServerID = ip + ":" + port.ToString();

        try
        {
            while (current_try_count < MAX_CONNECT_COUNT)
            {
                current_try_count++;
                // Each attempt uses a new socket. A linger time of 0 makes Close drop the socket
                // at once instead of waiting for unsent data.
                temp = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                LingerOption LOP = new LingerOption(true, 0);
                temp.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, LOP);

                IPAddress IP = null;
                // A host name is resolved through DNS, and its first address is used.
                if (!IPAddress.TryParse(ip,out IP)) {
                    IP = Dns.GetHostEntry(ip).AddressList [0];
                }
                IAsyncResult ar = temp.BeginConnect(IP, port, null, null);

                // TimeOut check
                if (ar.AsyncWaitHandle.WaitOne(10000, false))
                {
                    m_Connect = true;
                    temp.EndConnect(ar);
                    break;
                }
                else
                {
                    if (temp != null) temp.Close();
                    m_Connect = false;
                    continue;
                } 
            }

            if (m_Connect == false)
            {
                return;
            }
        }
        catch (SocketException e)
        {
            if (temp != null) temp.Close();
            m_Connect = false;
            m_SocketException = true;
            // A refused connection clears the recommendation if it named this server and forgets
            // the last endpoint, then CheckReconnect decides at once whether to start another
            // round.
            if (e.SocketErrorCode == SocketError.ConnectionRefused)
            {
                if (GameServerInfo.RecommendPvpServer == m_ServerID ) {
                    GameServerInfo.RecommendPvpServer = string.Empty;
                }
                if (m_LastestConnInfo.IsValid == true)
                {
                    m_LastestConnInfo.Reset();
                }
                CheckReconnect();
            }
            return;
        }
        catch (Exception)
        {
            m_Connect = false;
            return;
        }

        // The client reports link changes through OnConnected and OnDisconnected, numbers its
        // packets through this object, and starts listening before CS_Init is sent.
        m_PVPClient = new PVPNetwork.PVPClient();
        Connection connection = new Connection(temp, m_PVPClient, OnConnected, OnDisconnected);        
        connection.NotiEvent += PVPNetwork.PVPClient.WriteLog;
        m_PVPClient.SetSeqAllocator(this);
        m_PVPClient.SetConnection(connection);
        m_PVPClient.Listen();        
        m_PVPClient.m_DisconnectEvent += OnDisconnected;

        initializeWatch = 0f;

        m_PVPClient.SendCS_Init(PacketManager.Instance.accessToken, PacketManager.Instance.sharedNode);
        m_Connect = true;
        // A successful connect ends the run of failures that CheckReconnect counts.
        m_TotalReConnectCount = 0;

        m_LastestConnInfo.IP = ip;
        m_LastestConnInfo.PORT = port;
        PendingProcessPacket = false;
    }

    /// <summary>
    /// Tears down the session completely. Both callback lists, the unanswered requests and the
    /// client are discarded.
    /// </summary>
    public void Reset()
    {
        m_Connect = false;

        // Clears callbacks, the last endpoint and the requests left unanswered before dropping the
        // client, so the next session's link doesn't resend them. The status is set to NONE so the
        // state machine stays idle.
        m_ProcessCallBack = null;
        m_DisconnectCallBack = null;
        m_LastestConnInfo.Reset();
        PVPNetwork.PVPClient.ClearUnanswered();
        
        
        Disconnect();
        m_PVPClient = null;
        SetPVPStatus(ePVPLOGINSTATUS.NONE);
    }

    /// <summary>
    /// Sets DISCONNECT before closing, so on the next frame CheckReconnect decides whether to
    /// reconnect.
    /// </summary>
    public void Quit()
    {
        SetPVPStatus(ePVPLOGINSTATUS.DISCONNECT);
        Disconnect();
    }

    /// <summary>
    /// Asks the client to close the link; without a client it does nothing, and this method changes
    /// no flags or state itself.
    /// </summary>
    public void Disconnect()
    {
        if (m_PVPClient != null) m_PVPClient.Disconnect(false);
    }

    public void EnterRoomOfAnotherServer(string ip, int port, long roomIndex, int slotIndex)
    {
        m_AnotherServerRoomNum = roomIndex;
        m_AnotherServerSlotIndex = slotIndex;
        ConnectToAnotherServer(ip, port);
    }
    #endregion 

    #region SendPacket
    /// <summary>
    /// A request goes out only when a client exists, its link is alive, and the connector is both
    /// connected and logged in. Otherwise a reconnect round starts and the caller's request is
    /// dropped, not queued.
    /// </summary>
    public bool CheckAliveAndReconnect()
    {
        if (m_PVPClient == null || !m_PVPClient.IsAlive || !m_Connect || !m_Initialized)
        {
            SetPVPStatus(ePVPLOGINSTATUS.RECONNECT_START);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Skips the alive check; Update calls it only while connected and logged in.
    /// </summary>
    public void SendKeepConnection()
    {
        m_PVPClient.SendCS_KeepConnection();
    }
    
    public void SendCreateRoom()
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_CreateRoom();
        }
    }

    public void SendEnterRoom(long inviteRoomIndex, int inviteSlotIndex)
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_JoinRoom(inviteRoomIndex, inviteSlotIndex);
        }
    }

    public void SendInviteReject()
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_InviteReject();
        }
    }

    /// <summary>
    /// Returns the client's send result, or false when the link was not ready.
    /// </summary>
    public bool SendMatchEntrance(byte hole_count,short groupId= 0,int winCount=0)
    {
        if (CheckAliveAndReconnect())
        {
            return m_PVPClient.SendCS_MatchEntrance(hole_count, groupId, winCount);
        }
        else
        { 
            return false;
        }
        
    }

    public void SendMatchCancel()
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_MatchCancel();
        }
    }

    public void SendLeaveRoom()
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_LeaveRoom();
        }
    }

    public void SendKickUser(int slotIndex)
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_KickUser(slotIndex);
        }
    }

    public void SendReadyGame()
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_ReadyGame();
        }
    }

    public void SendStartGame()
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_StartGame();
        }
    }

    public void SendDisconnect()
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_Disconnect();
        }
    }

    public void SendFriendInvite(string friendNickname, int slotIndex)
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_FriendInvite(friendNickname, slotIndex);
        }
    }

    public void SendChangeRoomInfo(int selectedThemeIndex, int selectedHoleCount)
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_ChangeRoomInfo(selectedThemeIndex, selectedHoleCount);
        }
    }

    public void SendRetireGame()
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_RetireGame();
        }
    }


    public void SendUserShotResult(Vector3 start_pos, Vector3 end_pos, eShotResultType beforeGroundType, eShotResultType groundType, eShotType shotType, int used_buff_index, int used_skill_index, byte used_skill_level, int selected_club_index, int selected_club_detail_type, int selected_ball_index, int consume_gold, byte endgame, List<int> shot_scores, bool use_cheat)
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_UserShotResult(start_pos, end_pos, beforeGroundType, groundType, shotType, used_buff_index, used_skill_index, used_skill_level, selected_club_index, selected_club_detail_type, selected_ball_index, consume_gold, endgame, shot_scores, use_cheat);
        }
    }

    public void SendChat(string message)
    {
        if (CheckAliveAndReconnect())
        {
        
            m_PVPClient.SendCS_SendChat(message);
        }
    }

    /// <summary>
    /// SC_Login calls this after login to ask the server to restore a running match.
    /// </summary>
    public void SendReconnect(CS_BattleReconnectReq packet)
    {
        if (CheckAliveAndReconnect())
        {
            m_PVPClient.SendCS_Reconnect(packet);
        }
    }
    
    #endregion
    /// <summary>
    /// False when there is no client; otherwise the client's own link state.
    /// </summary>
    public bool IsAlive
    {
        get
        {
            if( m_PVPClient == null) return false;
            else return m_PVPClient.IsAlive;
        }
    }

    /// <summary>
    /// Only stores the state. Its handler runs on the next frame, or later in this frame if called
    /// before Update reaches the state-machine call.
    /// </summary>
    public void SetPVPStatus( ePVPLOGINSTATUS status)
    {
        m_PVPStatus = status;
    }
}
