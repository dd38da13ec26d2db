/*
 * Runs the main lobby screen: it loads the player's character and club, then steps a per-frame
 * state machine through the entry popups and checks. Awake fills the static
 * m_MainGlobalProcessFunc table indexed by eMainGlobalState, Start sets LOAD_CHARACTER_ENTER, and
 * Update calls the current state's handler every frame. A handler advances with SetProcessState
 * when its step is done; otherwise it leaves the state, so it runs again next frame. Server
 * replies arrive in coroutines that set the state too. Alongside, it shows broadcast chat, rotates
 * idle animations, sets the new-item badges, offers the store review and handles the lobby
 * buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_MainGlobal : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code sees null once this lobby is destroyed.
    /// </summary>
    public static Panel_MainGlobal instance;

    public LevelBox levelbox;
    public MainGlobal_LevelDetail LevelDetail;
    public GameObject Obj_LeftMenu;
    public UIButton Button_StageStart;
    public UIButton Button_PvpStart;
    public TweenPosition chatNotiEffect;
    public MainGlobal_Vip Mark_Vip;
    public UISprite Sprite_NewMail;
    public UISprite Sprite_NewAchievement;
    public UISprite Sprite_NewEvent;
    public UISprite Sprite_NewShop;
    public UISprite Sprite_NewLocker;
    public UISprite Sprite_NewLocker_Icon;
    public UISprite Sprite_CharNotiBG;
    public UILabel Label_CharNoti;
    public UIButton Button_CharNotiOK;
    public UILabel Label_CharNotiButton;
    public Animation Ani_Main;

    /// <summary>
    /// Flipped by OnBtn_GameCenter1 to choose whether the open or the close animation plays next.
    /// </summary>
    private bool isGameCenterOpen;
    private Shared.UserInfo m_userInfo;
    /// <summary>
    /// Null until MainGlobalProcess_LoadCharacter obtains it from CharacterManager; most handlers
    /// check it for null before use.
    /// </summary>
    protected Character m_character;
    /// <summary>
    /// Cached club object; once it is non-null, MainGlobalProcess_SetClub does nothing on later
    /// frames.
    /// </summary>
    private GameObject GameObject_Club;
    private bool isLoadedClub;
    /// <summary>
    /// Seconds spent in LOBBY_IDLE_1; going past 5 triggers a random idle animation in
    /// PlayRandomCharacterAnim.
    /// </summary>
    private float anim_play_time;
    /// <summary>
    /// Remaining seconds of a non-default idle animation before returning to LOBBY_IDLE_1; loaded
    /// from the chosen animation's length.
    /// </summary>
    private float aniWaitFrame;
    /// <summary>
    /// Marks that the notification bubble is tweening out, so FinishTweenScale deactivates it only
    /// then and not after the tween in.
    /// </summary>
    private bool isHideCharNotification;
    /// <summary>
    /// Index into m_MainGlobalProcessFunc; Update casts it to int, so the enum values must match
    /// the table slots filled in Awake.
    /// </summary>
    private eMainGlobalState _MainGlobalState;

    public UILabel Label_Chat;
    public GameObject aiBtn;

    /// <summary>
    /// Filled by InitMain from spriteName_GameCenterAOS index by index, so that array must be at
    /// least as long as this one.
    /// </summary>
    public UISprite[] Sprite_GameCenterIcon = new UISprite[3];
    private readonly string[] spriteName_GameCenterIOS = new string[] { "game_center01", "game_center02", "game_center03" };
    private readonly string[] spriteName_GameCenterAOS = new string[] { "game_center04", "game_center06", "game_center05" };

    private Vector3 vStartPos = new Vector3(-0.1f, -0.92f, 1.68f);
    private int[] nCostumeIndexes = new int[7];
    /// <summary>
    /// Sequence of the base club picked in MainGlobalProcess_LoadCharacterEnter; stays -1 when no
    /// club qualifies.
    /// </summary>
    private long loadedClubSeq = -1L;
    /// <summary>
    /// Seconds from the start swing until the swing sound in LoadStageMode; also subtracted from
    /// the second wait there.
    /// </summary>
    private readonly float delay_swingSound = 0.7f;
    /// <summary>
    /// Delay before the notification bubble hides itself; replaced by any positive showingSec
    /// passed to ShowMainCharNotification and kept for later calls.
    /// </summary>
    private float Delay_HideCharNoti = 3f;

    /// <summary>
    /// Chat packet handlers indexed by the packet's m_SUB; ProcessPacket ignores indices of 24 and
    /// above as well as empty slots.
    /// </summary>
    public PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[24];

    /// <summary>
    /// Keys in DataManager storage: the first is set to 1 once the review view opens; the second
    /// holds the time of the last cancelled or failed review as a DateTime.ToBinary string.
    /// </summary>
    private readonly string KEY_ALREADY_WRITE_REVIEW = "Already_Write_Review";
    private readonly string KEY_REVIEW_DATETIME = "Cancelled_Review_DateTime";

    /// <summary>
    /// Static, so every instance shares it; each Awake rewrites the slots with delegates bound to
    /// the newest instance.
    /// </summary>
    private static MainGlobalProcessFunc[] m_MainGlobalProcessFunc = new MainGlobalProcessFunc[11];

    private delegate void MainGlobalProcessFunc();
    public delegate void PacketProcessFunc(string message);

    public Shared.UserInfo UserInfo {
        get { return m_userInfo; }
    }

    /// <summary>
    /// The new state's handler runs from the next Update call, not immediately.
    /// </summary>
    private void SetProcessState(eMainGlobalState _state) {
        _MainGlobalState = _state;
    }

    void Awake() {
        instance = this;
        CommonDataCenter.appointGameIndex = 0;
        // The aiBtn object stays active only when no platform is set.
        if(PlatformManager.Instance.Platform != ePlatform.NONE) {
            aiBtn.SetActive(false);
        }

        // Registered here and removed in OnDestroy, so the chat connector stops calling into this
        // panel once it is destroyed.
        ChatConnector.AddProcessCallBack(ProcessPacket);
        // Only slot 20 is filled here; packets with other sub codes are dropped by ProcessPacket.
        m_ProcessFunc[20] = ProcessBroadcastChat;

        // Slot order must follow eMainGlobalState, because Update indexes the table with the
        // state's integer value.
        m_MainGlobalProcessFunc[0] = MainGlobalProcess_None;
        m_MainGlobalProcessFunc[1] = MainGlobalProcess_LoadCharacterEnter;
        m_MainGlobalProcessFunc[2] = MainGlobalProcess_LoadCharacter;
        m_MainGlobalProcessFunc[3] = MainGlobalProcess_SetClub;
        m_MainGlobalProcessFunc[4] = MainGlobalProcess_DailyBonus;
        m_MainGlobalProcessFunc[5] = MainGlobalProcess_AttendaceReward;
        m_MainGlobalProcessFunc[6] = MainGlobalProcess_PopupPackageEnter;
        m_MainGlobalProcessFunc[7] = MainGlobalProcess_PopupPackage;
        m_MainGlobalProcessFunc[8] = MainGlobalProcess_CheckContinousGame;
        m_MainGlobalProcessFunc[9] = MainGlobalProcess_MailCheck;
        m_MainGlobalProcessFunc[10] = MainGlobalProcess_EventNoty_Popup;
    }

    void OnDisable() {
        CommonDataCenter.ClearChatList();
    }

    void OnDestroy() {
        instance = null;
        ChatConnector.RemoveProcessCallBack(ProcessPacket);
    }

    /// <summary>
    /// Dispatches a chat packet by sub code: the bound check keeps m_SUB inside the 24-slot table,
    /// and empty slots are skipped, so unknown codes are ignored without error.
    /// </summary>
    private void ProcessPacket(NetLib.Packet packet) {
        if(packet.m_SUB >= 24) {
            return;
        }
        if(m_ProcessFunc[packet.m_SUB] != null) {
            m_ProcessFunc[packet.m_SUB](packet.m_Message);
        }
    }

    /// <summary>
    /// Shows the newest broadcast in Label_Chat. A "[CHAT]\t" message shows the text after the
    /// first tab, with the player's own nickname wrapped in an NGUI color tag: one color when the
    /// player sent it and another otherwise. A "[System]" message drops the prefix and colors the
    /// whole text. Any other message leaves the label unchanged.
    /// </summary>
    protected void ProcessBroadcastChat(string message) {
        ChatServer.SC_BroadcastChatNotiAll packet = LitJson.JsonMapper.ToPacketObject<ChatServer.SC_BroadcastChatNotiAll>(message, string.Empty, false, false);
        string rawMessage = packet.m_Message;
        string systemPrefix = "[System]";
        string chatText = string.Empty;

        if(rawMessage.StartsWith("[CHAT]\t")) {
            // Example: "[CHAT]\thi all\tx" splits into three parts and shows "hi all". The tab
            // after the prefix guarantees that a second part exists.
            string[] parts = rawMessage.Split('\t');
            string body = parts[1];
            chatText = string.Format("{0}", body);
            // Every occurrence of the player's own nickname in the body is tagged, whoever the
            // sender is.
            string myNick = CommonDataCenter.m_userInfo.gameNick;
            if(myNick == packet.m_Nickname) {
                chatText = chatText.Replace(myNick, "[b4d6f6]" + myNick + "[-]");
            }
            else {
                chatText = chatText.Replace(myNick, "[deb887]" + myNick + "[-]");
            }
        }
        else if(rawMessage.StartsWith(systemPrefix)) {
            // Length + 1 also skips the character after the prefix, so "[System] Server up" shows
            // "Server up".
            chatText = rawMessage.Substring(systemPrefix.Length + 1);
            chatText = "[dc143c]" + chatText + "[-]";
        }

        if(!string.IsNullOrEmpty(chatText)) {
            Label_Chat.text = chatText;
        }
    }

    /// <summary>
    /// Records the current time as the cancel time; Start waits at least one day from it before
    /// prompting again.
    /// </summary>
    private void CancelGameReview() {
        DataManager.PutData_String(KEY_REVIEW_DATETIME, System.DateTime.Now.ToBinary().ToString());
        DataManager.Save();
    }

    private void ShowGameReviewWindow() {
        NMUiView.ShowGameReviewView(OnShowGameReviewView);
    }

    /// <summary>
    /// OPENED marks the review done in memory and in storage, so Start stops prompting. FAILED and
    /// CLOSED record a cancel time. REWARDED asks IAPManager to check for a pending reward.
    /// </summary>
    private void OnShowGameReviewView(NMUiViewState viewState) {
        if(viewState == NMUiViewState.OPENED) {
            CommonDataCenter.m_alreadyDidReview = true;
            DataManager.PutData_Byte(KEY_ALREADY_WRITE_REVIEW, 1);
            DataManager.Save();
        }
        else if(viewState == NMUiViewState.FAILED) {
            CancelGameReview();
        }
        else if(viewState == NMUiViewState.CLOSED) {
            CancelGameReview();
        }
        else if(viewState == NMUiViewState.REWARDED) {
            IAPManager.Instance.OnCheckRMRemainReward(RewardFunctionCallback);
        }
    }

    /// <summary>
    /// On success, parses the billing reply and reports the check done to IAPManager; a request
    /// error skips both.
    /// </summary>
    private IEnumerator RewardFunctionCallback(WWW www) {
        yield return www;
        if(www.error == null) {
            LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_BillingVerify>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            IAPManager.Instance.OnCheckRemainRewardDone();
        }
    }

    /// <summary>
    /// Sets the first state before InitMain, so the first Update begins loading the character. It
    /// then reopens the panel that was active before the last scene change and may show the review
    /// prompt.
    /// </summary>
    void Start() {
        SetProcessState(eMainGlobalState.LOAD_CHARACTER_ENTER);
        InitMain();

        // Panel_PVPRanking is reopened through its component so its ranking reloads; any other
        // name goes through PanelManager.ShowPanel. The name is cleared afterwards, so it is
        // restored only once.
        if(SceneChanger.instance.m_strLastPanel != string.Empty) {
            switch(SceneChanger.instance.m_strLastPanel) {
            case "Panel_PVPRanking":
                UIPanel rankingPanel = PanelManager.GetPanel("Panel_PVPRanking");
                if(rankingPanel != null) {
                    Panel_PVPRanking ranking = rankingPanel.GetComponent<Panel_PVPRanking>();
                    if(ranking != null) {
                        ranking.gameObject.SetActive(true);
                        ranking.GetRanking(true);
                    }
                }
                break;
            default:
                PanelManager.ShowPanel(SceneChanger.instance.m_strLastPanel, true);
                break;
            }
            SceneChanger.instance.m_strLastPanel = string.Empty;
        }

        // The review prompt needs the review feature on, the client not in review state, no review
        // done yet, at least 3 played games and at least a day since the last cancel.
        if(GameServerInfo.CurrentUpdateState != eClientUpdateState.INREVIEW && GameServerInfo.serverInfo.useReview && !CommonDataCenter.m_alreadyDidReview) {
            // Defaults to 25 hours, so with no saved cancel time the one-day test passes.
            System.TimeSpan elapsed = new System.TimeSpan(25, 0, 0);
            string savedTime = DataManager.GetData_String(KEY_REVIEW_DATETIME, null);
            if(savedTime != null) {
                long binaryTime = System.Convert.ToInt64(savedTime);
                System.DateTime cancelledTime = System.DateTime.FromBinary(binaryTime);
                // Example: a cancel 30 hours ago gives TotalDays 1.25, so the prompt shows if 3 or
                // more games were played. A cancel 10 hours ago gives about 0.42, and no prompt
                // shows.
                elapsed = System.DateTime.Now.Subtract(cancelledTime);
            }
            if(CommonDataCenter.m_playGameCount >= 3 && elapsed.TotalDays >= 1d) {
                ShowGameReviewWindow();
            }
        }
    }

    void Update() {
        // Runs the current state's step every frame; in NONE this calls the empty
        // MainGlobalProcess_None.
        m_MainGlobalProcessFunc[(int)_MainGlobalState]();
        PlayRandomCharacterAnim();
    }

    private void MainGlobalProcess_None() {
    }

    /// <summary>
    /// Sets up the caddie sound bundle and the character detail. It picks the first base club whose
    /// club_kind_cd is not 4 and starts loading its model with the equipped club skin's index (1000
    /// when none), then starts the character load. The state advances only when a character detail
    /// exists; otherwise this whole step repeats next frame.
    /// </summary>
    private void MainGlobalProcess_LoadCharacterEnter() {
        SoundBundle.SetCharacterSoundBundle(m_userInfo.caddieCode);
        CommonDataCenter.SetCharacterDetailInstance(CommonDataCenter.m_currentCharacterInstance);
        Shared.CharacterInstanceDetail detail = CommonDataCenter.GetCharacterDetail();

        if(m_character != null && m_character.face != null) {
            m_character.face.isLobby = true;
        }

        if(detail != null) {
            List<long> baseClubs = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();
            for(int i = 0; i < baseClubs.Count; i++) {
                long clubSeq = baseClubs[i];
                Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> club = CommonDataCenter.m_Inventory.GetBaseClub(clubSeq);
                if(club != null && club.info.club_kind_cd != 4) {
                    loadedClubSeq = clubSeq;
                    int skinIndex = 1000;
                    Shared.ItemInstance clubSkin = CommonDataCenter.GetCharacterDetail().club_skin_instance;
                    if(clubSkin != null) {
                        skinIndex = clubSkin.item_index;
                    }
                    Shared.Global_BaseClubItemInfo clubInfo = club.info;
                    CharacterManager.LoadClub(skinIndex, (Shared.eClubDetailType)clubInfo.club_detail_kind_cd);
                    // Only the first qualifying club is loaded.
                    break;
                }
            }
            // MainGlobalProcess_LoadCharacter is both this callback and the next state's per-frame
            // step. Its null check makes the setup run once, whichever calls it first.
            CharacterManager.LoadCharacter(MainGlobalProcess_LoadCharacter);
            SetProcessState(eMainGlobalState.LOAD_CHARACTER);
        }
        CharacterManager.SetActiveBag(false);
    }

    /// <summary>
    /// Waits until CharacterManager returns a character. It then applies the skin color, factor and
    /// body when their indexes are non-zero, places and shows the character, and moves to SET_CLUB.
    /// </summary>
    private void MainGlobalProcess_LoadCharacter() {
        if(m_character == null) {
            m_character = CharacterManager.GetCharacter();
            if(m_character != null) {
                if(CommonDataCenter.m_currentCharacterInstance.skin.index != 0) {
                    m_character.SetSkinColor(TypeCast.Cast(Shared.Global_BeautyItemTable.GetSkinColor(CommonDataCenter.m_currentCharacterInstance.skin.index)));
                    m_character.SetFactor(Shared.Global_BeautyItemTable.GetSkinFactor(CommonDataCenter.m_currentCharacterInstance.skin.index));
                }
                if(CommonDataCenter.m_currentCharacterInstance.body.index != 0) {
                    m_character.SetBody(CommonDataCenter.m_currentCharacterInstance.character.index, CommonDataCenter.m_currentCharacterInstance.body.index);
                }

                // Faces the character 156 degrees about Y at vStartPos. The offset is recorded
                // after moving, so it matches the placed position.
                m_character.transform.eulerAngles = new Vector3(0f, 156f, 0f);
                m_character.transform.position = vStartPos;
                m_character.MainChar.SetOffsetPosition(m_character.transform.position);
                m_character.gameObject.SetActive(true);

                // LOBBY_IDLE_1 is set once the animation load calls back; PlayRandomCharacterAnim
                // also waits for isAnimationSetting before touching animations.
                CharacterManager.Instance.LoadCharAnimation(() => {
                    m_character.SetAnimation(0, Shared.eAnimation.LOBBY_IDLE_1);
                });

                // The shadow plane height depends on the character code: one value for
                // DEFAULT_GIRL and another for every other code.
                if(CommonDataCenter.m_characterCustomize.char_cd == Shared.CharacterCode.DEFAULT_GIRL) {
                    ShadowReceiveBox.SetPosition(new Vector3(0f, -0.771f, 0f));
                }
                else {
                    ShadowReceiveBox.SetPosition(new Vector3(0f, -0.93f, 0f));
                }
                SetProcessState(eMainGlobalState.SET_CLUB);
            }
        }
    }

    /// <summary>
    /// Retries every frame until the chosen club object exists, then attaches it to the putter bone
    /// and chooses the attendance path. Once GameObject_Club is set this does nothing. After
    /// SendAttendance the state therefore stays SET_CLUB, idle, until AttendanceResponseFunc moves
    /// it on.
    /// </summary>
    private void MainGlobalProcess_SetClub() {
        if(GameObject_Club == null) {
            Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> club = CommonDataCenter.m_Inventory.GetBaseClub(loadedClubSeq);
            if(club == null) {
                return;
            }

            GameObject_Club = CharacterManager.GetClub((Shared.eClubDetailType)club.info.club_detail_kind_cd);
            if(GameObject_Club != null && m_character != null && !isLoadedClub) {
                bool alreadyAttached = false;
                Transform putterBone = m_character.MainChar.putter_bone;
                // Other children of the putter bone are hidden, except one whose name matches the
                // fetched club, which is shown instead. In that case the fetched object is hidden
                // rather than attached a second time.
                if(putterBone.childCount != 0) {
                    for(int i = 0; i < putterBone.childCount; i++) {
                        GameObject child = putterBone.GetChild(i).gameObject;
                        if(child != GameObject_Club) {
                            if(child.name == GameObject_Club.name) {
                                alreadyAttached = true;
                                child.SetActive(true);
                            }
                            else {
                                child.SetActive(false);
                            }
                        }
                    }
                }

                if(alreadyAttached) {
                    GameObject_Club.SetActive(false);
                }
                else {
                    GameObject_Club.SetActive(true);
                    GameObject_Club.transform.parent = putterBone;
                    GameObject_Club.transform.localPosition = Vector3.zero;
                    // Attached at the bone origin, turned 180 degrees about Y, with the per-kind
                    // scale offset from MainChar.
                    GameObject_Club.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    GameObject_Club.transform.localScale = m_character.MainChar.GetPutterBoneScaleOffset((Shared.eClubModelType)club.info.club_kind_cd);
                    // The putter bone stays hidden while animations are not yet set.
                    if(!CharacterManager.Instance.isAnimationSetting && m_character.MainChar.putter_bone != null) {
                        m_character.MainChar.putter_bone.gameObject.SetActive(false);
                    }
                }

                // Outside the tutorial and before the attendance pass, an attendance result
                // already held goes straight to the daily bonus; otherwise it is requested from
                // the server. In the tutorial or after the pass, both bonus steps are skipped.
                if(!Tutorial_Manager.Instance.is_tutorial && !CommonDataCenter.is_SocialAttendancePass) {
                    if(CommonDataCenter.m_SocialAttendance != null) {
                        DailyBonusStep();
                    }
                    else {
                        SendAttendance();
                    }
                }
                else {
                    SetProcessState(eMainGlobalState.POPUP_PACKAGE_ENTER);
                }
            }
        }
    }

    /// <summary>
    /// Opens and initialises Panel_DailyBonus when it is found, and moves to DAILY_BNOUS either
    /// way.
    /// </summary>
    private void DailyBonusStep() {
        UIPanel panel = PanelManager.GetPanel("Panel_DailyBonus");
        if(panel != null) {
            Panel_DailyBonus dailyBonus = panel.GetComponent<Panel_DailyBonus>();
            dailyBonus.gameObject.SetActive(true);
            dailyBonus.Init();
        }
        SetProcessState(eMainGlobalState.DAILY_BNOUS);
    }

    /// <summary>
    /// Waits until the daily bonus panel is closed, then opens the attendance reward with the
    /// stored user type and accrued count. It sets the pass flag, so later entries skip these
    /// steps, and moves on.
    /// </summary>
    private void MainGlobalProcess_DailyBonus() {
        if(CommonDataCenter.m_SocialAttendance != null) {
            UIPanel dailyPanel = PanelManager.GetPanel("Panel_DailyBonus");
            if(dailyPanel != null && !dailyPanel.gameObject.activeSelf) {
                UIPanel rewardPanel = PanelManager.GetPanel("Panel_AttendanceReward");
                if(rewardPanel != null) {
                    Panel_AttendanceReward reward = rewardPanel.GetComponent<Panel_AttendanceReward>();
                    if(reward != null) {
                        reward.gameObject.SetActive(true);
                        reward.SetAttendanceReward(CommonDataCenter.m_SocialAttendance.userType, CommonDataCenter.m_SocialAttendance.accruedCnt, true);
                        if(!CommonDataCenter.is_SocialAttendancePass) {
                            CommonDataCenter.is_SocialAttendancePass = true;
                        }
                    }
                }
                SetProcessState(eMainGlobalState.ATTENDANCE_REWARD);
            }
        }
    }

    /// <summary>
    /// The response arrives in AttendanceResponseFunc, which decides the next state.
    /// </summary>
    private void SendAttendance() {
        JALMETEC_PACKET.CS_SocialAttendance request = new JALMETEC_PACKET.CS_SocialAttendance();
        string json = LitJson.JsonMapper.ToPacketJson(request, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/Attendance.aspx", json, AttendanceResponseFunc, true, false);
    }

    private IEnumerator AttendanceResponseFunc(WWW www) {
        yield return www;
        if(www.error == null) {
            JALMETEC_PACKET.SC_SocialAttendance packet = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_SocialAttendance>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if(packet != null) {
                // ALREADY_TAKEN is treated like success, so the panels still open, but the pass
                // flag is set. Other errors move the flow on to the package popup step.
                if(packet.error_info.error_code == Shared.eErrorCode.SUCCESS || packet.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_ATTENDANCE_ALREADY_TAKEN) {
                    if(packet.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_ATTENDANCE_ALREADY_TAKEN) {
                        CommonDataCenter.is_SocialAttendancePass = true;
                    }
                    else {
                        CommonDataCenter.is_SocialAttendancePass = false;
                    }
                    CommonDataCenter.m_SocialAttendance = packet;
                    DailyBonusStep();
                    yield break;
                }
            }
        }
        // Reached on a request error, a null packet or any other error code, so the entry flow
        // still continues.
        SetProcessState(eMainGlobalState.POPUP_PACKAGE_ENTER);
    }

    /// <summary>
    /// Moves on once the attendance reward panel has been closed.
    /// </summary>
    private void MainGlobalProcess_AttendaceReward() {
        if(CommonDataCenter.m_SocialAttendance != null) {
            UIPanel panel = PanelManager.GetPanel("Panel_AttendanceReward");
            if(panel != null && !panel.gameObject.activeSelf) {
                SetProcessState(eMainGlobalState.POPUP_PACKAGE_ENTER);
            }
        }
    }

    /// <summary>
    /// The package popup opens only when isPopupPackageMainEntered is set; the next state checks
    /// the same flag.
    /// </summary>
    private void MainGlobalProcess_PopupPackageEnter() {
        if(CommonDataCenter.isPopupPackageMainEntered) {
            Popup_ShopNew.ShowPopup();
        }
        SetProcessState(eMainGlobalState.POPUP_PACKAGE);
    }

    /// <summary>
    /// Waits for Popup_ShopNew to close when it was shown; otherwise moves on at once.
    /// </summary>
    private void MainGlobalProcess_PopupPackage() {
        if(CommonDataCenter.isPopupPackageMainEntered) {
            UIPanel panel = PanelManager.GetPanel("Popup_ShopNew");
            if(panel != null && !panel.gameObject.activeSelf) {
                SetProcessState(eMainGlobalState.CHECK_CONTINUOUS_GAME);
            }
        }
        else {
            SetProcessState(eMainGlobalState.CHECK_CONTINUOUS_GAME);
        }
    }

    private void MainGlobalProcess_CheckContinousGame() {
        CommonDataCenter.TransitScene();
        SetProcessState(eMainGlobalState.MAIL_CHECK);
    }

    /// <summary>
    /// Sends the new-icon request and moves on without waiting; the reply updates the badges
    /// whenever it arrives.
    /// </summary>
    private void MainGlobalProcess_MailCheck() {
        SEND_CHECK_NEW_ICON_PACKET();
        SetProcessState(eMainGlobalState.EVENTNOTY_POPUP);
    }

    /// <summary>
    /// Opens the mailbox if needed, otherwise the achievements, never both, then ends the flow in
    /// NONE.
    /// </summary>
    private void MainGlobalProcess_EventNoty_Popup() {
        if(CommonDataCenter.IsNeedToShowMailbox) {
            OnBtn_Mail();
        }
        else if(CommonDataCenter.IsNeedToShowAchievement) {
            OnBtn_Mission();
        }
        SetProcessState(eMainGlobalState.NONE);
    }

    public void ShowNewMailIcon(bool isNewMail) {
        Sprite_NewMail.enabled = isNewMail;
    }

    public void ShowNewAchievementIcon(bool isNewAchivement) {
        Sprite_NewAchievement.enabled = isNewAchivement;
    }

    public void ShowNewEventIcon(bool isNewEvent) {
        Sprite_NewEvent.enabled = isNewEvent;
    }

    /// <summary>
    /// itemType picks the badge sprite; MAX or any other unlisted type leaves the current sprite
    /// name.
    /// </summary>
    public void ShowNewLockerIcon(bool isNewLocker, Shared.eGlobal_ItemType itemType = Shared.eGlobal_ItemType.MAX) {
        Sprite_NewLocker.gameObject.SetActive(isNewLocker);
        if(isNewLocker) {
            switch(itemType) {
            case Shared.eGlobal_ItemType.CLOTHES:
                Sprite_NewLocker_Icon.spriteName = "notify_02";
                break;
            case Shared.eGlobal_ItemType.BASE_CLUB:
                Sprite_NewLocker_Icon.spriteName = "notify_03";
                break;
            case Shared.eGlobal_ItemType.CLUB_SKIN:
                Sprite_NewLocker_Icon.spriteName = "notify_04";
                break;
            case Shared.eGlobal_ItemType.BALL:
                Sprite_NewLocker_Icon.spriteName = "notify_05";
                break;
            }
        }
    }

    /// <summary>
    /// Later checks overwrite itemType, so with several flags set the sprite follows this priority:
    /// costume, then club skin, then base club, then ball. Example: a new ball and a new costume
    /// show the clothes icon.
    /// </summary>
    public void CheckNewLockerIcon() {
        bool isNew = false;
        Shared.eGlobal_ItemType itemType = Shared.eGlobal_ItemType.MAX;
        if(DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 0) == 1) {
            isNew = true;
            itemType = Shared.eGlobal_ItemType.BALL;
        }
        if(DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BASE_CLUB, 0) == 1) {
            isNew = true;
            itemType = Shared.eGlobal_ItemType.BASE_CLUB;
        }
        if(DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 0) == 1) {
            isNew = true;
            itemType = Shared.eGlobal_ItemType.CLUB_SKIN;
        }
        if(DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME, 0) == 1) {
            isNew = true;
            itemType = Shared.eGlobal_ItemType.CLOTHES;
        }
        ShowNewLockerIcon(isNew, itemType);
    }

    public void ShowNewShopIcon(bool isNewShop) {
        Sprite_NewShop.enabled = isNewShop;
    }

    /// <summary>
    /// The reply is handled by CHECK_NEW_ICON.
    /// </summary>
    private void SEND_CHECK_NEW_ICON_PACKET() {
        JALMETEC_PACKET.CS_CheckNewIcon request = new JALMETEC_PACKET.CS_CheckNewIcon();
        string json = LitJson.JsonMapper.ToPacketJson(request, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOBBY/CheckNewIcon.aspx", json, CHECK_NEW_ICON, false, false);
    }

    /// <summary>
    /// Updates the mail, achievement, event, locker and shop badges from the server counts. A
    /// memcached error shows its popup and stops; other error codes are reported. Any exception
    /// while handling the reply is reported with its top stack frame under CHECK_NEW_MAIL.
    /// </summary>
    private IEnumerator CHECK_NEW_ICON(WWW www) {
        yield return www;
        if(www.error == null) {
            try {
                JALMETEC_PACKET.SC_CheckNewIcon spacket = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_CheckNewIcon>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
                if(spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR) {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }

                if(spacket.error_info.error_code == Shared.eErrorCode.SUCCESS) {
                    UIPanel mailPanel = PanelManager.GetPanel("Panel_MailBox");
                    if(mailPanel != null) {
                        Panel_MailBox mailBox = mailPanel.GetComponent<Panel_MailBox>();
                        // New when the server count is non-zero and not below the stored one.
                        // Stored 2 with server 3 or 2 gives true; stored 5 with server 3 gives
                        // false; server 0 always gives false. The stored count is then replaced.
                        bool isNewMail = CommonDataCenter.mail_count <= spacket.mailCount && spacket.mailCount != 0;
                        ShowNewMailIcon(isNewMail);
                        CommonDataCenter.mail_count = spacket.mailCount;
                    }

                    UIPanel achivementPanel = PanelManager.GetPanel("Main_Achievement");
                    if(achivementPanel != null) {
                        Panel_AchievementList achievementList = achivementPanel.GetComponent<Panel_AchievementList>();
                        // Same rule as for mail, applied to completed missions.
                        bool isNewAchivement = CommonDataCenter.achivement_complete_count <= spacket.missionCompleteCount && spacket.missionCompleteCount != 0;
                        ShowNewAchievementIcon(isNewAchivement);
                        CommonDataCenter.achivement_complete_count = spacket.missionCompleteCount;
                    }

                    // The event badge shows only the first time an event starting within a day,
                    // either way, is found. TimeSpan.Days truncates toward zero, so a start 23
                    // hours ahead or behind gives 0. Once isNewEvent is set, later checks leave
                    // the badge hidden.
                    ShowNewEventIcon(false);
                    for(int i = 0; i < CommonDataCenter.m_GlobalEventInfoList.Count; i++) {
                        Shared.EventInfoBase event_info = CommonDataCenter.m_GlobalEventInfoList[i];
                        System.TimeSpan span = event_info.m_StartTime - System.DateTime.Now;
                        if(span.Days == 0) {
                            if(!CommonDataCenter.isNewEvent) {
                                ShowNewEventIcon(true);
                                CommonDataCenter.isNewEvent = true;
                            }
                            break;
                        }
                    }

                    CheckNewLockerIcon();
                    ShowNewShopIcon(CommonDataCenter.isNewShop);
                }
                else {
                    PacketManager.Instance.SendErrorReport(spacket.error_info);
                }
            }
            catch(System.Exception ex) {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(ex, true);
                System.Diagnostics.StackFrame frame = st.GetFrame(0);
                string error = string.Format("Exception: {0}, Stack: {1}", ex.Message, frame != null ? frame.ToString() : string.Empty);
                PacketManager.Instance.SendErrorReport("CHECK_NEW_MAIL", error);
            }
        }
    }

    /// <summary>
    /// Repeats the level box setup from InitMain with the stored user info.
    /// </summary>
    void OnLocalize() {
        levelbox.SetLevelBox(m_userInfo.gameNick, m_userInfo.GetLevel(), m_userInfo.exp, NSUtils.GetGrade(m_userInfo.golfTournament.prizeMoney));
    }

    /// <summary>
    /// Takes the user info from CommonDataCenter. It must run before the first Update, since
    /// MainGlobalProcess_LoadCharacterEnter reads m_userInfo.
    /// </summary>
    private void InitMain() {
        m_userInfo = CommonDataCenter.m_Main.user_info;
        levelbox.SetLevelBox(m_userInfo.gameNick, m_userInfo.GetLevel(), m_userInfo.exp, NSUtils.GetGrade(m_userInfo.golfTournament.prizeMoney));
        LevelDetail.Hide();
        Obj_LeftMenu.SetActive(true);

        for(int i = 0; i < Sprite_GameCenterIcon.Length; i++) {
            Sprite_GameCenterIcon[i].spriteName = spriteName_GameCenterAOS[i];
            Sprite_GameCenterIcon[i].MakePixelPerfect();
        }

        chatNotiEffect.enabled = false;
        UIPanel chatPanel = PanelManager.GetPanel("Main_LobbyChat");
        if(chatPanel != null) {
            Panel_LobbyChat lobbyChat = chatPanel.GetComponent<Panel_LobbyChat>();
            // Registers recvLobbyChatMessage with the chat panel, so new messages can start the
            // chat badge tween.
            lobbyChat.setRecvChatMsgFunc(recvLobbyChatMessage);
        }

        Tutorial_Manager.Instance.ProgressCheck_Tutorial();
        // Badges start hidden until the new-icon reply sets them.
        HideAll_NewSprite();
        SetVipMark();
    }

    private void SetVipMark() {
        Mark_Vip.SetActive(true);
    }

    public void OnBtn_ShowEditUI() {
        StoryScriptManager.Instance.ShowEditUI();
    }

    /// <summary>
    /// Swaps random idle animations only while both start buttons are enabled, a character exists
    /// and animations are set.
    /// </summary>
    private void PlayRandomCharacterAnim() {
        if(!Button_StageStart.isEnabled || !Button_PvpStart.isEnabled) {
            return;
        }
        if(m_character == null) {
            return;
        }
        if(!CharacterManager.Instance.isAnimationSetting) {
            return;
        }

        Shared.eAnimation currentAnim = m_character.GetCurrentAnimation();
        if(currentAnim == Shared.eAnimation.LOBBY_IDLE_1) {
            anim_play_time += Time.deltaTime;
            // After more than 5 seconds in LOBBY_IDLE_1, plays a voice line and picks 0 to 3,
            // because Random.Range's int upper bound is exclusive. 0 replays LOBBY_IDLE_1 with a
            // normal face; 1 to 3 play IDLE_3, IDLE_2 or IDLE_4 with a smile. The chosen
            // animation's length becomes the wait before returning to idle.
            if(anim_play_time > 5f) {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.MAIN, 0f);
                anim_play_time = 0f;
                int randomIndex = Random.Range(0, 4);
                switch(randomIndex) {
                case 0:
                    m_character.CrossFadeAnimation(Shared.eAnimation.LOBBY_IDLE_1);
                    if(m_character.face != null) {
                        m_character.mkFace(FaceMaker.Face.NORMAL);
                    }
                    break;
                case 1:
                    m_character.CrossFadeAnimation(Shared.eAnimation.LOBBY_IDLE_3);
                    if(m_character.face != null) {
                        m_character.mkFace(FaceMaker.Face.SMILE);
                    }
                    break;
                case 2:
                    m_character.CrossFadeAnimation(Shared.eAnimation.LOBBY_IDLE_2);
                    if(m_character.face != null) {
                        m_character.mkFace(FaceMaker.Face.SMILE);
                    }
                    break;
                case 3:
                    m_character.CrossFadeAnimation(Shared.eAnimation.LOBBY_IDLE_4);
                    if(m_character.face != null) {
                        m_character.mkFace(FaceMaker.Face.SMILE);
                    }
                    break;
                }
                m_character.MainChar.RepositionClub();
                aniWaitFrame = m_character.GetAnimationLength();
            }
        }
        else if(currentAnim != Shared.eAnimation.SHOT_DRIVE) {
            // Any other animation except the start swing counts down aniWaitFrame and then returns
            // to LOBBY_IDLE_1; IDLE_4 switches back with PlayAnimation instead of a cross-fade.
            aniWaitFrame -= Time.fixedDeltaTime;
            if(aniWaitFrame < 0f) {
                if(currentAnim == Shared.eAnimation.LOBBY_IDLE_4) {
                    m_character.PlayAnimation(Shared.eAnimation.LOBBY_IDLE_1, false);
                }
                else {
                    m_character.CrossFadeAnimation(Shared.eAnimation.LOBBY_IDLE_1);
                }
                m_character.MainChar.RepositionClub();
                if(m_character.face != null) {
                    m_character.face.mkFace(FaceMaker.Face.NORMAL);
                }
            }
        }
    }

    /// <summary>
    /// Starts the chat badge tween only while the chat panel is hidden; OnBtn_Chat resets and stops
    /// it.
    /// </summary>
    private void recvLobbyChatMessage() {
        UIPanel chatPanel = PanelManager.GetPanel("Main_LobbyChat");
        if(chatPanel != null && !chatPanel.gameObject.activeSelf && !chatNotiEffect.enabled) {
            chatNotiEffect.enabled = true;
        }
    }

    private void HideAll_NewSprite() {
        ShowNewAchievementIcon(false);
        ShowNewEventIcon(false);
        ShowNewLockerIcon(false, Shared.eGlobal_ItemType.MAX);
        ShowNewMailIcon(false);
        ShowNewShopIcon(false);
    }

    public void OnBtn_Character() {
        // Setting the timer past 5 makes the next idle frame pick a new animation at once.
        anim_play_time = 6f;
    }

    public void OnBtn_Chat() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        // Opens chat only when the server allows it; otherwise shows a popup.
        if(GameServerInfo.serverInfo.chatAvailable) {
            UIPanel chatPanel = PanelManager.GetPanel("Main_LobbyChat");
            if(chatPanel != null) {
                chatNotiEffect.ResetToBeginning();
                chatNotiEffect.enabled = false;
                PanelManager.ShowPanel("Main_LobbyChat", true);
            }
        }
        else {
            PopupManager.ViewPopup1(Localization.Get("MAIN_CHATTING_AVAILABLE_FAILED"), null, PopupColorType.Blue, false);
        }
    }

    public void OnBtn_ToggleVipDetail() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        Mark_Vip.ToggleVipText();
    }

    /// <summary>
    /// Opening the achievements, and likewise the mailbox, also clears its badge, even when the
    /// panel is not found.
    /// </summary>
    public void OnBtn_Mission() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        UIPanel panel = PanelManager.GetPanel("Main_Achievement");
        if(panel != null) {
            Panel_AchievementList achievementList = panel.GetComponent<Panel_AchievementList>();
            achievementList.ShowPopup(-1);
        }
        Sprite_NewAchievement.enabled = false;
    }

    public void OnBtn_Friend() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        UIPanel panel = PanelManager.GetPanel("Popup_FriendsInfo");
        if(panel != null) {
            PanelManager.ShowPanel("Popup_FriendsInfo", true);
        }
    }

    public void OnBtn_Mail() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        UIPanel panel = PanelManager.GetPanel("Panel_MailBox");
        if(panel != null) {
            Panel_MailBox mailBox = panel.GetComponent<Panel_MailBox>();
            mailBox.ShowMailBox();
        }
        Sprite_NewMail.enabled = false;
    }

    public void OnBtn_Setting() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        UIPanel panel = PanelManager.GetPanel("Panel_MainSetting");
        if(panel != null) {
            PanelManager.ShowPanel("Panel_MainSetting", true);
        }
    }

    /// <summary>
    /// Clears the channel-change flag and shows the error. An error over 100 characters is cut to
    /// 99 characters plus "...": a 150-character error shows its first 99, and a 100-character one
    /// shows whole.
    /// </summary>
    private void OnFailed_ChannelLogin(string errorStr) {
        CommonDataCenter.isChangedChannel = false;
        int maxLength = 100;
        string shownError = string.Empty;
        if(errorStr.Length > maxLength) {
            shownError = string.Format("{0}...", errorStr.Substring(0, maxLength - 1));
        }
        else {
            shownError = errorStr;
        }
        PopupManager.ViewPopup1(string.Format(Localization.Get("ERR_APP_PROCESS_AUTH_GOOGLE_PLUS"), shownError), null, PopupColorType.Blue, false);
    }

    /// <summary>
    /// When the channel was changed, confirming the popup returns to the login scene; otherwise the
    /// popup only informs.
    /// </summary>
    private void OnSuccessed_ChannelLogin() {
        if(PacketManager.Instance.isGuest) {
            AppManager.Instance.SetUserRegistered();
        }
        if(CommonDataCenter.isChangedChannel) {
            CommonDataCenter.isChangedChannel = false;
            PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE"), SceneChanger.instance.GoToLoginScene, PopupColorType.Blue, false);
        }
        else {
            PopupManager.ViewPopup1(Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE_NO_RESTART"), null, PopupColorType.Blue, false);
        }
    }

    /// <summary>
    /// When signed in, toggles the game center menu open or closed; otherwise starts the sign-in
    /// with the two callbacks below.
    /// </summary>
    public void OnBtn_GameCenter1() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        bool isSigned = AppManager.Instance.IsSignedGooglePlay;
        if(isSigned) {
            isGameCenterOpen = !isGameCenterOpen;
            if(isGameCenterOpen) {
                Ani_Main.Play("Ani_OpenGameCenter");
            }
            else {
                Ani_Main.Play("Ani_CloseGameCenter");
            }
        }
        else {
            AppManager.Instance.ConnectToChannel(NMChannel.GooglePlus, OnSuccessed_ChannelLogin, OnFailed_ChannelLogin);
        }
    }

    /// <summary>
    /// Shows all achievements when signed in; otherwise signs in first, with the same display as
    /// the success callback.
    /// </summary>
    private void OnFinished_RefreshAchievement(bool result) {
        if(AppManager.Instance.IsSignedGooglePlay) {
            GooglePlayManager.Instance.ShowAchievementAll();
        }
        else {
            AppManager.Instance.ConnectToChannel(NMChannel.GooglePlus, GooglePlayManager.Instance.ShowAchievementAll, null);
        }
    }

    public void OnBtn_GameCenter2() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        AppManager.Instance.RefreshProgress_Achievement(OnFinished_RefreshAchievement);
    }

    /// <summary>
    /// Same flow as OnFinished_RefreshAchievement, for the leaderboards.
    /// </summary>
    private void OnFinished_RefreshLeaderboard(bool result) {
        if(AppManager.Instance.IsSignedGooglePlay) {
            GooglePlayManager.Instance.ShowLeaderboardAll();
        }
        else {
            AppManager.Instance.ConnectToChannel(NMChannel.GooglePlus, GooglePlayManager.Instance.ShowLeaderboardAll, null);
        }
    }

    public void OnBtn_GameCenter3() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        AppManager.Instance.RefreshProgress_Leaderboard(OnFinished_RefreshLeaderboard);
    }

    public void OnBtn_Event() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        PanelManager.ShowPanel("Panel_EventList", true);
        Sprite_NewEvent.enabled = false;
    }

    /// <summary>
    /// Does nothing until an attendance result exists. It reopens the reward with the last argument
    /// false, whereas the entry flow passes true.
    /// </summary>
    public void OnBtn_DailyGift() {
        if(CommonDataCenter.m_SocialAttendance == null) {
            return;
        }
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        UIPanel panel = PanelManager.GetPanel("Panel_AttendanceReward");
        if(panel != null) {
            Panel_AttendanceReward reward = panel.GetComponent<Panel_AttendanceReward>();
            if(reward != null) {
                reward.gameObject.SetActive(true);
                reward.SetAttendanceReward(CommonDataCenter.m_SocialAttendance.userType, CommonDataCenter.m_SocialAttendance.accruedCnt, false);
            }
        }
    }

    public void OnBtn_MyInfo() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        SceneChanger.instance.LoadLevel("Scene_ProfileInfo");
    }

    public void OnBtn_Shop() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        SceneChanger.instance.LoadLevel("Scene_ShopGlobal");
        CommonDataCenter.isNewShop = false;
    }

    public void OnBtn_Locker() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        SceneChanger.instance.LoadLevel("Scene_LockerRoom");
        ShowNewLockerIcon(false, Shared.eGlobal_ItemType.MAX);
    }

    /// <summary>
    /// Each start button refuses while the other is disabled, and pressing one disables itself, so
    /// only one mode starts. PlayRandomCharacterAnim also stops swapping animations from then on.
    /// </summary>
    public void OnBtn_StageStart() {
        if(!Button_PvpStart.isEnabled) {
            return;
        }
        SoundManager.PlayEffectSound(eEffectSound.BUTTON_GAMESTART, 0f);
        if(m_character != null) {
            m_character.PlayAnimation(Shared.eAnimation.SHOT_DRIVE, false);
            m_character.MainChar.RepositionClub();
            Button_StageStart.isEnabled = false;
            StartCoroutine(LoadStageMode(0));
        }
    }

    public void OnBtn_PvpStart() {
        if(!Button_StageStart.isEnabled) {
            return;
        }
        SoundManager.PlayEffectSound(eEffectSound.BUTTON_GAMESTART, 0f);
        if(m_character != null) {
            m_character.PlayAnimation(Shared.eAnimation.SHOT_DRIVE, false);
            m_character.MainChar.RepositionClub();
            Button_PvpStart.isEnabled = false;
            StartCoroutine(LoadStageMode(1));
        }
    }

    /// <summary>
    /// Waits delay_swingSound, plays the swing sound, then waits the rest, so the scene loads 0.5
    /// seconds before the swing animation ends. Example: a 3-second swing plays the sound at 0.7
    /// and loads at 2.5. state 0 loads the game choice scene, 1 the PVP scene, and other values
    /// load nothing.
    /// </summary>
    IEnumerator LoadStageMode(int state) {
        if(m_character != null) {
            yield return new WaitForSeconds(delay_swingSound);
            SoundManager.PlayEffectSound(eEffectSound.BUTTON_GAMESTART_SWING, 0f);
            yield return new WaitForSeconds(m_character.GetAnimationLength() - 0.5f - delay_swingSound);
            if(state == 0) {
                SceneChanger.instance.LoadLevel("Scene_GameChoice");
            }
            else if(state == 1) {
                SceneChanger.instance.LoadLevel("Scene_PVPMainGlobal");
            }
        }
    }

    /// <summary>
    /// Plays the bubble's scale and alpha tweens backward; FinishTweenScale then deactivates it.
    /// </summary>
    private void HideCharNotification() {
        isHideCharNotification = true;
        Sprite_CharNotiBG.GetComponent<TweenScale>().PlayReverse();
        Sprite_CharNotiBG.GetComponent<TweenAlpha>().PlayReverse();
    }

    /// <summary>
    /// Deactivates the bubble only after a hide has started, so finishing the tween in leaves the
    /// bubble shown.
    /// </summary>
    public void FinishTweenScale() {
        if(isHideCharNotification) {
            Sprite_CharNotiBG.gameObject.SetActive(false);
            isHideCharNotification = false;
        }
    }

    IEnumerator HideCharNotification_Delay() {
        yield return new WaitForSeconds(Delay_HideCharNoti);
        HideCharNotification();
    }

    public void OnClick_CharNotiBG() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        HideCharNotification();
    }

    /// <summary>
    /// Ignores calls with an empty message or button text. The button's handlers are cleared first,
    /// so only the new action runs. With no action given, the button hides the bubble through
    /// OnClick_CharNotiBG, which is looked up by method name, so renaming that method breaks it.
    /// </summary>
    public void ShowMainCharNotification(string messageStr, string buttonStr, EventDelegate OnClickAction = null, float showingSec = 0f) {
        if(string.IsNullOrEmpty(messageStr) || string.IsNullOrEmpty(buttonStr)) {
            return;
        }
        SoundManager.PlayEffectSound(eEffectSound.SEARCH_PVP, 0f);
        Label_CharNoti.text = messageStr;
        Label_CharNotiButton.text = buttonStr;

        Button_CharNotiOK.onClick.Clear();
        if(OnClickAction == null) {
            EventDelegate defaultAction = new EventDelegate(this, "OnClick_CharNotiBG");
            Button_CharNotiOK.onClick.Add(defaultAction);
        }
        else {
            Button_CharNotiOK.onClick.Add(OnClickAction);
        }

        // The show tweens restart only when the bubble is hidden, so a second call while it is
        // visible just swaps the texts and the action.
        if(!Sprite_CharNotiBG.gameObject.activeSelf) {
            Sprite_CharNotiBG.gameObject.SetActive(true);
            TweenScale tweenScale = Sprite_CharNotiBG.GetComponent<TweenScale>();
            TweenAlpha tweenAlpha = Sprite_CharNotiBG.GetComponent<TweenAlpha>();
            tweenScale.PlayForward();
            tweenAlpha.PlayForward();
            tweenScale.enabled = true;
            tweenAlpha.enabled = true;
            tweenScale.ResetToBeginning();
            tweenAlpha.ResetToBeginning();
        }

        // Only a positive showingSec schedules a hide. The coroutine is stopped and started by
        // name, because StopCoroutine with a string only stops coroutines started with one, so an
        // earlier timer is replaced rather than added.
        if(showingSec > 0f) {
            Delay_HideCharNoti = showingSec;
            StopCoroutine("HideCharNotification_Delay");
            StartCoroutine("HideCharNotification_Delay");
        }
    }
}
