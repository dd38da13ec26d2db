/*
 * Runs the stage map screen. It builds one hole item for each stage licence and links neighbouring
 * holes with lines. It then asks the server for new mail, achievement and mission progress to set
 * notice badges. Start walks a table of state handlers: SetProcessState stores a state and calls
 * its handler at once, so the steps run back to back until a wait state is reached. Update re-runs
 * the current handler every frame, and the wait handlers do nothing until a callback or a server
 * response moves the state on. Static flags set before the screen opens decide whether the licence
 * popup and the theme open effect play.
 */
using Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;

public class StageGlobal_Main : MonoBehaviour
{
    private delegate void StageGlobalProcessFunc();

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null before Start runs and after the screen
    /// is destroyed.
    /// </summary>
    public static StageGlobal_Main instance = null;

    public GameObject Parent_Hole = null;

    public StageGlobal_HoleItemNew Hole_Item = null;

    public UISprite Sprite_Line = null;

    public UILabel label_Starbox = null;

    public GameObject sprite_StarNoti = null;

    public UILabel label_Goldbox = null;

    public GameObject sprite_GoldNoti = null;

    public UISprite Sprite_NewLocker = null;

    public UISprite Sprite_NewLocker_Icon = null;

    public UISprite Sprite_NewMail = null;

    public UISprite Sprite_NewAchievement = null;

    public UISprite Sprite_ChallengeEvent = null;

    public GameObject draggable_panel = null;

    public UIScrollBar scroll_bar = null;

    public GameObject clouds = null;

    public GameObject Blur = null;

    private Queue<int> download_map_list = null;

    private bool is_paused = false;

    /// <summary>
    /// Licence popup cached by Init. Set_Gold reads it every frame, and OnBtn_License looks it up
    /// again if Init did not find it.
    /// </summary>
    private Popup_License gold_instance = null;

    /// <summary>
    /// Holes created by Set_License. Set_LicenseLine sorts them left to right by local x, so after
    /// that an index follows map order.
    /// </summary>
    private List<StageGlobal_HoleItemNew> item_list = new List<StageGlobal_HoleItemNew>();

    /// <summary>
    /// Highest value the scroll bar may reach. Set_LicenseLine recomputes it from the last
    /// reachable hole, and SetScroll clamps to it each frame.
    /// </summary>
    private float limit_value = 1f;

    /// <summary>
    /// Static so SetLicensePopup can set it while no screen instance exists.
    /// StageGlobalProcess_GetLicenseEnter reads it and clears it.
    /// </summary>
    private static bool isNeedToShowLicense = false;
    public static bool is_new_theme_open = false;
    /// <summary>
    /// Theme whose open effect should play. -1 means none, and ShowThemeOpenEffect resets it to -1
    /// after use.
    /// </summary>
    public static int is_open_theme_index = -1;

    private eStageGlobalState _StageGlobalState = 0;
    /// <summary>
    /// Handlers indexed by state, with one slot for each value below MAX. The array is static, but
    /// Awake fills it with delegates bound to this instance. Awake must therefore run before the
    /// first SetProcessState, and a later instance's Awake rebinds every slot to itself.
    /// </summary>
    private static StageGlobalProcessFunc[] m_StageGlobalProcessFunc = new StageGlobalProcessFunc[(int)eStageGlobalState.MAX];

    /// <summary>
    /// Calls the new state's handler immediately rather than waiting for Update. A handler that
    /// sets another state recurses into it, so the chain from INIT_MAIN to CHECK_NEW_MAIL_WAIT runs
    /// inside one call when no step has to wait.
    /// </summary>
    private void SetProcessState(eStageGlobalState _state)
    {
        _StageGlobalState = _state;
        m_StageGlobalProcessFunc[(int)_StageGlobalState]();
    }

    /// <summary>
    /// Each state passed to SetProcessState needs a slot filled here. An unfilled slot holds null,
    /// and calling it throws.
    /// </summary>
    void Awake()
    {
        m_StageGlobalProcessFunc[(int)eStageGlobalState.NONE] = StageGlobalProcess_None;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.INIT_MAIN] = StageGlobalProcess_InitMain;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.SHOW_TUTORIAL] = StageGlobalProcess_ShowTutorial;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.SHOW_STORY_ENTER] = StageGlobalProcess_ShowStoryEnter;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.SHOW_STORY_WAIT] = StageGlobalProcess_ShowStoryWait;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.GET_LICENSE_ENTER] = StageGlobalProcess_GetLicenseEnter;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.GET_LICENSE_WAIT] = StageGlobalProcess_GetLicenseWait;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.HOLE_OPEN_EFFECT] = StageGlobalProcess_HoleOpenEffect;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.CHECK_NEW_ITEM] = StageGlobalProcess_CheckNewItem;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.CHECK_NEW_MAIL_ENTER] = StageGlobalProcess_CheckNewMailEnter;
        m_StageGlobalProcessFunc[(int)eStageGlobalState.CHECK_NEW_MAIL_WAIT] = StageGlobalProcess_CheckNewMail;
    }

    /// <summary>
    /// Final state after a successful new-icon check. Update keeps calling it, and nothing happens.
    /// </summary>
    void StageGlobalProcess_None()
    {
    }

    void StageGlobalProcess_InitMain()
    {
        Init();
        SetProcessState(eStageGlobalState.SHOW_TUTORIAL);
    }

    void StageGlobalProcess_ShowTutorial()
    {
        Tutorial_Manager.Instance.ProgressCheck_Tutorial();
        SetProcessState(eStageGlobalState.SHOW_STORY_ENTER);
    }

    void StageGlobalProcess_ShowStoryEnter()
    {
        // The story and licence branches only apply while a licence index is set. With no index,
        // control goes straight to the licence check, where the popup is skipped as well.
        if (CommonDataCenter.m_licence_idx != 0)
        {
            if(StageModeProcessor.instance != null && StageModeProcessor.instance.mission_complete)
            {
                // The wait state is set before the story starts. If the story invokes
                // CallBack_GetLicenseEnter straight away, its state change is then not overwritten
                // by this one.
                SetProcessState(eStageGlobalState.SHOW_STORY_WAIT);

                StoryScriptManager.Instance.InitStory(eStoryScriptShowType.CLEAR_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx, CallBack_GetLicenseEnter);
                StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.CLEAR_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx);
            }
            else
            {
                // On the branch without a completed mission, a flagged package failure opens the
                // shop popup before moving on.
                if(CommonDataCenter.isPopupPackageMissionFailed == true)
                {
                    Popup_ShopNew.ShowPopup();
                }

                SetProcessState(eStageGlobalState.GET_LICENSE_ENTER);
            }
        }
        else
        {
            SetProcessState(eStageGlobalState.GET_LICENSE_ENTER);
        }
    }

    /// <summary>
    /// Holds until the story ends and invokes CallBack_GetLicenseEnter, the callback given to
    /// InitStory.
    /// </summary>
    void StageGlobalProcess_ShowStoryWait()
    {
    }

    void CallBack_GetLicenseEnter()
    {
        SetProcessState(eStageGlobalState.GET_LICENSE_ENTER);
    }

    void StageGlobalProcess_GetLicenseEnter()
    {
        if (isNeedToShowLicense && CommonDataCenter.m_licence_idx != 0)
        {
            ShowGetLicensePopup();
            // Cleared right after the popup opens, so each SetLicensePopup(true) shows the popup
            // at most once, even if this state is entered again.
            isNeedToShowLicense = false;
            SetProcessState(eStageGlobalState.GET_LICENSE_WAIT);
        }
        else
        {
            SetProcessState(eStageGlobalState.HOLE_OPEN_EFFECT);
        }
    }

    /// <summary>
    /// Holds until Callback_HoleOpenEffect is called. ShowGetLicensePopup passed this component to
    /// the popup's Show.
    /// </summary>
    void StageGlobalProcess_GetLicenseWait()
    {
    }

    public void Callback_HoleOpenEffect()
    {
        SetProcessState(eStageGlobalState.HOLE_OPEN_EFFECT);
    }

    void StageGlobalProcess_HoleOpenEffect()
    {
        HoleOpenEffect();

        // 라이센스 코드 초기화
        CommonDataCenter.m_licence_idx = 0;

        // With the licence index now 0, any later pass through the story, licence popup and Init
        // branches treats no licence as pending.
        SetProcessState(eStageGlobalState.CHECK_NEW_ITEM);
    }

    void HoleOpenEffect()
    {
        for (int i = 0; i < item_list.Count; i++)
        {
            item_list[i].ShowOpenEffect();
        }
    }

    void StageGlobalProcess_CheckNewItem()
    {
        CheckNewLockerIcon();

        SetProcessState(eStageGlobalState.CHECK_NEW_MAIL_ENTER);
    }

    /// <summary>
    /// The checks run in a fixed order, and each hit overwrites itemType, so the last flag set
    /// wins. For example, if the ball and costume flags are both 1, itemType ends as CLOTHES and
    /// the badge uses "notify_02".
    /// </summary>
    public void CheckNewLockerIcon()
    {
        bool isNewLocker = false;
        Shared.eGlobal_ItemType itemType = Shared.eGlobal_ItemType.MAX;

        // Each flag is read with default 0, so a key that was never stored counts as not new.
        if (DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 0) == 1)
        {
            isNewLocker = true;
            itemType = Shared.eGlobal_ItemType.BALL;
        }

        if (DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BASE_CLUB, 0) == 1)
        {
            isNewLocker = true;
            itemType = Shared.eGlobal_ItemType.BASE_CLUB;
        }

        if (DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 0) == 1)
        {
            isNewLocker = true;
            itemType = Shared.eGlobal_ItemType.CLUB_SKIN;
        }

        if (DataManager.GetData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME, 0) == 1)
        {
            isNewLocker = true;
            itemType = Shared.eGlobal_ItemType.CLOTHES;
        }

        ShowNewLockerIcon(isNewLocker, itemType);
    }

    /// <summary>
    /// The default MAX shows or hides the badge without changing its icon; OnBtn_Locker relies on
    /// this to hide it.
    /// </summary>
    public void ShowNewLockerIcon(bool isNewLocker, Shared.eGlobal_ItemType itemType = Shared.eGlobal_ItemType.MAX)
    {
        Sprite_NewLocker.gameObject.SetActive(isNewLocker);

        if (isNewLocker)
        {
            switch (itemType)
            {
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

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Sends the request, then parks in the wait slot. CHECK_NEW_ICON sets NONE once a successful
    /// reply arrives.
    /// </summary>
    void StageGlobalProcess_CheckNewMailEnter()
    {
        SEND_CHECK_NEW_ICON_PACKET();
        SetProcessState(eStageGlobalState.CHECK_NEW_MAIL_WAIT);
    }

    void StageGlobalProcess_CheckNewMail()
    {
    }

    void SEND_CHECK_NEW_ICON_PACKET()
    {
        JALMETEC_PACKET.CS_CheckNewIcon packet = new JALMETEC_PACKET.CS_CheckNewIcon();

        string data = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOBBY/CheckNewIcon.aspx"
                                                        , data
                                                        , CHECK_NEW_ICON
                                                        , false);
    }

    /// <summary>
    /// Reply handler for the new-icon request. Mission progress is requested at the end on every
    /// path except a memcached error, including transport errors, error codes and exceptions.
    /// </summary>
    IEnumerator CHECK_NEW_ICON(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            try
            {
                JALMETEC_PACKET.SC_CheckNewIcon spacket = JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_CheckNewIcon>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
                // A memcached error shows its popup and leaves the coroutine, which skips the
                // mission progress request at the end.
                if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }

                if (spacket.error_info.error_code == Shared.eErrorCode.NONE)
                {
                    UIPanel mailPanel = PanelManager.GetPanel("Panel_MailBox");
                    // The mail badge and stored count are only updated when the mail panel exists
                    // in the scene.
                    if (mailPanel != null)
                    {
                        Panel_MailBox mailBox = mailPanel.GetComponent<Panel_MailBox>();

                        // New when the server count has not dropped below the stored one and is
                        // nonzero. For example, stored 3 and server 3 gives true, stored 5 and
                        // server 3 gives false, and a server count of 0 always gives false.
                        bool isNewMail = CommonDataCenter.mail_count <= spacket.mailCount && spacket.mailCount != 0;

                        ShowNewMailIcon(isNewMail);

                        // Stores the server count so the next check compares against it.
                        CommonDataCenter.mail_count = spacket.mailCount;
                    }

                    UIPanel achivementPanel = PanelManager.GetPanel("Panel_Achievement");
                    if (achivementPanel != null)
                    {
                        Panel_AchievementList achievementList = achivementPanel.GetComponent<Panel_AchievementList>();

                        // Uses the same rule as mail, applied to the completed mission count.
                        bool isNewAchivement = CommonDataCenter.achivement_complete_count <= spacket.missionCompleteCount && spacket.missionCompleteCount != 0;

                        ShowNewAchievementIcon(isNewAchivement);

                        CommonDataCenter.achivement_complete_count = spacket.missionCompleteCount;
                    }

                    // Only a successful reply ends the chain. With an error code the state stays
                    // at CHECK_NEW_MAIL_WAIT, whose handler is empty.
                    SetProcessState(eStageGlobalState.NONE);
                }
                else
                {
                    PacketManager.Instance.SendErrorReport(spacket.error_info);
                }
            }
            catch (Exception e)
            {
                // Reports the message and the first stack frame of any failure while parsing or
                // handling the reply, under the CHECK_NEW_MAIL tag, instead of letting the
                // exception end the coroutine.
                Exception ex = e;
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(ex, true);
                System.Diagnostics.StackFrame frame = st.GetFrame(0);
                string error = string.Format("Exception: {0}, Stack: {1}, asy: {2}", ex.Message, ((frame != null) ? frame.ToString() : string.Empty), PacketManager.Instance.asy);
                PacketManager.Instance.SendErrorReport("CHECK_NEW_MAIL", error);
            }
        }

        Set_LicenseMissionIcon();
    }

    public void ShowNewMailIcon(bool isNewMail)
    {
        Sprite_NewMail.enabled = isNewMail;
    }

    public void ShowNewAchievementIcon(bool isNewAchivement)
    {
        Sprite_NewAchievement.enabled = isNewAchivement;
    }

    /// <summary>
    /// Unity has already run Awake, so the handler table is filled before the chain starts here.
    /// </summary>
    void Start()
    {
        instance = this;
        SetProcessState(eStageGlobalState.INIT_MAIN);
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Each frame this refreshes the gold label, clamps the scroll bar, moves the clouds, and then
    /// calls the current handler, which does nothing in the wait and NONE states.
    /// </summary>
    void Update()
    {
        //연금소에서 최대 보상값을 갖고 온다.
        Set_Gold();
        SetScroll();

        m_StageGlobalProcessFunc[(int)_StageGlobalState]();
    }

    private void SetScroll()
    {
        // Keeps the map from scrolling past the last reachable hole. For example, with a limit of
        // 0.5 a value of 0.8 snaps back to 0.5.
        if (scroll_bar.value > limit_value)
        {
            scroll_bar.value = limit_value;
        }

        // The clouds copy the draggable panel's x so they move with the map.
        Vector3 s_pos = clouds.transform.localPosition;
        s_pos.x = draggable_panel.transform.localPosition.x;
        clouds.transform.localPosition = s_pos;
    }

    void Init()
    {
        //check challenge mode and stage mode
        if (CommonDataCenter.m_licence_idx != 0 && is_new_theme_open == false)
        {
            Shared.ChallengeInfo challengeInfo = Global_ChallengeTable.Instance.GetChallengeInfo(CommonDataCenter.m_licence_idx);
            if (challengeInfo != null)
            {
                UIPanel ClassModePanel = PanelManager.GetPanel("Panel_ChallengeModeLevel");
                if (ClassModePanel != null)
                {
                    Panel_ChallengeModeLevel instance = ClassModePanel.GetComponent<Panel_ChallengeModeLevel>();
                    if (instance != null)
                    {
                        instance.InitMain(challengeInfo);
                        instance.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                //디폴트
                UIPanel ClassModePanel = PanelManager.GetPanel("Panel_ClassicMode");
                ClassModePanel.GetComponent<Panel_SelectStep>().InitMain(CommonDataCenter.m_licence_idx);
            }
        }

        // Builds item_list. This must happen before the HOLE_OPEN_EFFECT step, which plays effects
        // on those holes.
        Set_License();

        SoundManager.StopBGMLobby();
        SoundManager.StartBGMStageMain();

        Set_Star();
        Blur.SetActive(false);

        CommonTopMenuGlobal.UpdateTopMenu();

        //연금 초기화
        UIPanel panel = PanelManager.GetPanel("Popup_License");
        // If the popup is not found, gold_instance stays null and Set_Gold skips its update.
        if (panel != null)
            gold_instance = panel.GetComponent<Popup_License>();

        Shared.EventInfoTicketSale inventoryChallengeInfo = CommonDataCenter.GetTicketEvent(TicketSaleType.CHALLENGE);
        // The challenge badge shows only while a challenge ticket sale exists and its end time is
        // still after the server time.
        if (inventoryChallengeInfo != null && inventoryChallengeInfo.m_EndTime > Time_Handler.ServerTime)
        {
            Sprite_ChallengeEvent.enabled = true;
        }
        else
        {
            Sprite_ChallengeEvent.enabled = false;
        }
    }

    void ShowGetLicensePopup()
    {
        int licenseIdx = CommonDataCenter.m_licence_idx;
        // The theme is taken from the THEME digit of the licence index, so the popup gets both the
        // licence card and its theme.
        int themeIdx = GlobalStageModeData.transfer_gameidx(licenseIdx, GlobalStageModeData.StageGameDigit.THEME);

        UIPanel panel = PanelManager.GetPanel("Popup_GetLicense");
        if (panel != null)
        {
            Popup_GetLicense targetPanel = panel.GetComponent<Popup_GetLicense>();
            if (targetPanel != null)
            {
                Shared.StageLicenceInfo licenceInfo = Shared.Global_StageTable.Instance.GetLicenceInfo(licenseIdx);
                Shared.StageThemeInfo theme_info = Global_StageTable.Instance.GetThemeInfo(themeIdx);

                targetPanel.InitCard(theme_info, licenceInfo);
                targetPanel.Show(this);
            }
        }
    }

    public void Set_License()
    {
        // Each call appends new holes to item_list without clearing it. Init calls it once per
        // screen.
        Dictionary<int, StageThemeInfo> wholeInfo = Global_StageTable.Instance.GetWholeInfo();
        foreach (var theme_keyvalue in wholeInfo)
        {
            StageThemeInfo theme_info = theme_keyvalue.Value;

            foreach (var license_keyvalue in theme_info.licence)
            {
                StageLicenceInfo licence_info = license_keyvalue.Value;

                //section not licence만 들어온다
                if (licence_info.isStage == 1)
                {
                    StageGlobal_HoleItemNew new_hole = Instantiate(Hole_Item) as StageGlobal_HoleItemNew;

                    new_hole.transform.parent = Parent_Hole.transform;
                    // Reparenting keeps world scale, so the local scale is reset to one
                    // afterwards.
                    new_hole.transform.localScale = Vector3.one;
                    new_hole.Set_HoleInfo(theme_info, licence_info, this);

                    item_list.Add(new_hole);
                }
            }
        }

        Set_LicenseLine();

        // The theme open effect plays only when no licence is pending. ShowThemeOpenEffect also
        // returns early when no theme index is set.
        if (CommonDataCenter.m_licence_idx == 0)
        {
            ShowThemeOpenEffect();
        }
    }

    /// <summary>
    /// Sorts the holes left to right, draws one connector from each hole to the next, and works out
    /// the scroll limit from the last enterable neighbour.
    /// </summary>
    private void Set_LicenseLine()
    {
        item_list.Sort((a, b) =>
        {
            return a.transform.localPosition.x.CompareTo(b.transform.localPosition.x);
        });

        // Starts at 0, so if no hole after the first can be entered the map cannot scroll. With
        // zero or one hole the loop draws nothing and the limit stays 0.
        limit_value = 0f;

        for (int i = 0; i < item_list.Count - 1; i++)
        {
            UISprite line = Instantiate(Sprite_Line) as UISprite;

            line.transform.parent = Sprite_Line.transform.parent.transform;
            line.MakePixelPerfect();
            line.transform.localPosition = item_list[i].transform.localPosition;

            //아래쪽에 있는 녀석
            if(i % 2 == 1)
            {
                line.transform.localPosition += (Vector3.up * -25f);
                line.transform.localEulerAngles = new Vector3(0, 180f, 180f);
            }

            // Because the loop ascends, the limit ends at the largest such i. For example, with 10
            // holes where the last enterable right neighbour is at i = 4, the limit is 4 / 10 =
            // 0.4.
            if (item_list[i + 1].Can_Enter() == true)
            {
                line.spriteName = "map_line02";
                limit_value = (float)i / (float)item_list.Count;
            }
            else
            {
                // Called for each hole whose right neighbour cannot be entered.
                item_list[i].Set_NowLicense();
            }

            // A connector leading to an invisible hole is hidden.
            if(item_list[i + 1].Get_State() == StageGlobal_HoleItemNew.Stage_State.Invisible)
            {
                line.gameObject.SetActive(false);
            }
        }

        // The template is hidden only after every clone has been made from it.
        Sprite_Line.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs every frame. N0 adds thousands separators, so 12345 shows as "12,345", and the notice
    /// appears only when the reward equals a positive maximum.
    /// </summary>
    private void Set_Gold()
    {
        if (gold_instance != null)
        {
            int result = gold_instance.Set_LicenseRewardInfo();
            label_Goldbox.text = string.Format("{0:N0}", result);
            sprite_GoldNoti.gameObject.SetActive(gold_instance.reward_max > 0 && result == gold_instance.reward_max);
        }
    }

    /// <summary>
    /// Transport errors are dropped without a popup; only replies without an error are parsed.
    /// </summary>
    IEnumerator MProgressInfoGetFunc(WWW www)
    {
		yield return www;

		if (www.error == null)
		{
			MProgressInfoGetAction (www);
		}
	}

    void MProgressInfoGetAction(WWW www)
	{
		JALMETEC_PACKET.SC_ProgressMissionInfoGet packet = JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_ProgressMissionInfoGet> (www.text
			, PacketManager.Instance.asy
			, PacketManager.Instance.compressCD
			, true);
		if (packet != null)
		{
			// A nonzero error code is reported and shown as a popup, and the holes are left
			// unchanged.
			if (packet.error_info.error_code != 0)
			{
				PacketManager.Instance.SendErrorReport (packet.error_info);
				PopupManager.ViewPopup1 (Localization.Get ("ERR_PROGRESS_INFO_LOAD_FAIL"), null, PopupColorType.Blue, false);
			}
			else
			{
				if (item_list != null)
				{
					for (int i = 0; i < item_list.Count; ++i)
					{
						StageGlobal_HoleItemNew holeItem = item_list [i];
						if (holeItem != null)
						{
							// Holes with no infinite mission index (0 or less) are skipped.
							int infiniteMissionIndex	= holeItem.Get_LicenseInfo().infiniteMissionIndex;
							if (infiniteMissionIndex > 0)
							{
								bool isMatched	= false;
								// Linear search; only the first progress entry with the same
								// sequence id is used.
								for (int waveMissionIndex = 0; waveMissionIndex < packet.m_ProgressMissionList.Count; ++waveMissionIndex)
								{
									MissionProgressUserData progressData	= packet.m_ProgressMissionList [waveMissionIndex];
									if (infiniteMissionIndex == progressData.seqMissionID )
									{
										isMatched				= true;

										bool isClear		= false;
										bool isFinish		= false;
										// Positive flag values count as set.
										if (progressData.isCleared > 0)
										{
											isClear			= true;
										}
										else
										{
											isClear			= false;
										}

										if (progressData.isRewarded > 0)
										{
											isFinish		= true;
										}
										else
										{
											isFinish		= false;
										}

										ProgressMissionBase pInfo			= ProgressMissionTable.GetPMInfoFromSeq (progressData.seqMissionID);
										if (pInfo != null)
										{
											holeItem.Set_MissionRewardInfo(pInfo.rewardItemIdx, isClear, isFinish);	
										}

										break;
									}								
								}

								// A hole with no progress entry is shown as neither cleared nor
								// rewarded.
								if (isMatched == false)
								{
									ProgressMissionBase pInfo			= ProgressMissionTable.GetPMInfoFromSeq (infiniteMissionIndex);
									if (pInfo != null)
									{
										holeItem.Set_MissionRewardInfo (pInfo.rewardItemIdx, false, false);	
									}
								}
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// The reply is handled by MProgressInfoGetFunc, which updates each hole's mission reward
    /// badge. CHECK_NEW_ICON calls this.
    /// </summary>
    public void Set_LicenseMissionIcon()
    {
        JALMETEC_PACKET.CS_ProgressMissionInfoGet packet = new JALMETEC_PACKET.CS_ProgressMissionInfoGet();
        string data = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/ProgressMissionInfoGet.aspx"
                                                        , data
                                                        , MProgressInfoGetFunc
                                                        , true);
    }

    /// <summary>
    /// Marks the hole for a rewarded mission as cleared and rewarded without asking the server
    /// again. Only the first matching hole is changed, and an index of 0 or less is ignored.
    /// </summary>
    public void Set_LicenseMissionIcon_Rewarded(int missionIdx)
	{
		if (missionIdx > 0) 
		{
			for (int i			= 0; i < item_list.Count; ++i) 
			{
				StageGlobal_HoleItemNew currItem	= item_list [i];
				int currInfiniteMissionIndex		= currItem.Get_LicenseInfo().infiniteMissionIndex;
				if (currInfiniteMissionIndex == missionIdx) 
				{
					ProgressMissionBase pInfo			= ProgressMissionTable.GetPMInfoFromSeq (currInfiniteMissionIndex);
					if (pInfo != null)
					{
						currItem.Set_MissionRewardInfo (pInfo.rewardItemIdx, true, true);	
					}

					break;
				}
			}
		}
	}

    /// <summary>
    /// Sets the star label and shows the star notice when some club skin is affordable with the
    /// acquired stars but not yet owned.
    /// </summary>
    public void Set_Star()
    {
        label_Starbox.text = string.Format("{0:N0}", CommonDataCenter.m_GlobalStageModeData.aquired_star);

        //보유 클럽스킨 아이템 확인
        HashSet<int> inventoryClubSkinItems = new HashSet<int>();
        // Collects the owned skin item indexes into a set, so several inventory entries of the
        // same item count once.
        List<long> inventoryClubSkins = CommonDataCenter.m_Inventory.GetPlayerClubSkins();
        for (int i = 0; i < inventoryClubSkins.Count; ++i)
        {
            long currInventoryIndex = inventoryClubSkins[i];
            Global_ClubSkinItemInstance currClubSkinItemInstance = CommonDataCenter.m_Inventory.GetClubSkin(currInventoryIndex).instance;
            if (currClubSkinItemInstance == null)
            {
                continue;
            }

            if (inventoryClubSkinItems.Contains(currClubSkinItemInstance.item_index) == false)
            {
                inventoryClubSkinItems.Add(currClubSkinItemInstance.item_index);
            }
        }

        Dictionary<int, Global_ClubSkinItemInfo> clubKinItemInfos = Global_ClubSkinItemTable.GetAllInfos();

        List<int> clubKinItemIndexes = new List<int>(clubKinItemInfos.Keys);
        for (int i = 0; i < clubKinItemIndexes.Count; ++i)
        {
            int currItemIndex = clubKinItemIndexes[i];
            Global_ClubSkinItemInfo currClubKinItemInfo = clubKinItemInfos[currItemIndex];

            // The first affordable, unowned skin shows the notice and returns. For example, with
            // 30 stars, an unowned skin needing 25 stops the loop.
            if (currClubKinItemInfo.need_star_count <= CommonDataCenter.m_GlobalStageModeData.aquired_star
                && inventoryClubSkinItems.Contains(currClubKinItemInfo.item_index) == false)
            {
                sprite_StarNoti.gameObject.SetActive(true);
                return;
            }
        }

        sprite_StarNoti.gameObject.SetActive(false);
    }

	public void Show_Theme(int license_idx)
	{
		UIPanel ClassModePanel = PanelManager.GetPanel("Panel_ClassicMode");
		ClassModePanel.GetComponent<Panel_SelectStep> ().InitMain (license_idx);
	}

    /// <summary>
    /// Returns the first hole whose theme index matches, or null when none does.
    /// </summary>
    public StageGlobal_HoleItemNew get_holeitem(int theme_idx)
    {
        for(int i = 0; i < item_list.Count; i++)
        {
            if(item_list[i].Theme_Idx() == theme_idx)
            {
                return item_list[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Static so it can be called before this screen exists. Init reads the flag to skip opening
    /// the mode panel.
    /// </summary>
    public static void New_Theme_Open(bool isThemeOpen)
    {
        is_new_theme_open = isThemeOpen;
    }

    public static void Set_Open_Theme_Index(int theme_index)
    {
        is_open_theme_index = theme_index;
    }
    #region - BUTTON -

    public void OnBtn_Back()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SceneChanger.instance.LoadLevel("Scene_MainGlobal");
        SoundManager.StopBGMStageMain();
        SoundManager.StartBGMLobby();
    }

    public void OnBtn_Shop()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SceneChanger.instance.LoadLevelAndPushStack("Scene_ShopGlobal");
        SoundManager.StopBGMStageMain();
        SoundManager.StartBGMLobby();

        // Clears the new-shop flag once the shop is opened.
        CommonDataCenter.isNewShop = false;
    }

    public void OnBtn_Locker()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SceneChanger.instance.LoadLevelAndPushStack("Scene_LockerRoom");
        SoundManager.StopBGMStageMain();
        SoundManager.StartBGMLobby();

        // Hides the badge but leaves its icon sprite as it was.
        ShowNewLockerIcon(false);
    }

    public void OnBtn_Mission()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        UIPanel panel = PanelManager.GetPanel("Panel_Achievement");
        if (panel != null)
        {
            Panel_AchievementList targetPanel = panel.GetComponent<Panel_AchievementList>();
            targetPanel.ShowPopup(-1);
        }

        HideNewAchievementIcon();
    }

    public void HideNewAchievementIcon()
    {
        Sprite_NewAchievement.enabled = false;
    }

    public void OnBtn_License()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Falls back to looking the popup up if Init did not cache it.
        if (gold_instance == null)
        {
            UIPanel panel = PanelManager.GetPanel("Popup_License");
            if (panel != null)
            {
                gold_instance = panel.GetComponent<Popup_License>();
            }
        }

        gold_instance.Activate();
    }

    public void OnBtn_MapDownload()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        UIPanel panel = PanelManager.GetPanel("Panel_ResourceDownload");
        if (panel != null)
        {
            Popup_ResourceDownload targetPanel = panel.GetComponent<Popup_ResourceDownload>();
            if (targetPanel != null)
            {
                targetPanel.Activate();
            }
        }
    }

    public void OnBtn_Star()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
    }

    public void OnAction_ChangedClubSkin(int skinIndex)
    {

    }

    public void OnBtn_ClubSkin()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Clears the new club skin flag and saves it, so CheckNewLockerIcon no longer counts it.
        DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 0);
        DataManager.Save();

        UIPanel panel = PanelManager.GetPanel("Panel_ClubSkinChange");
        if (panel != null)
        {
            Panel_ClubSkinChange targetPanel = panel.GetComponent<Panel_ClubSkinChange>();
            if (targetPanel != null)
            {
                targetPanel.Action_OnChangedClubSkin = OnAction_ChangedClubSkin;

                int currentClubSkinIndex = CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index;
                targetPanel.ShowPopup(currentClubSkinIndex);
            }
        }
    }

    public void OnBtn_pvpmode()
    {
        SoundManager.PlayEffectSound(eEffectSound.BUTTON_GAMESTART);
		SceneChanger.instance.LoadLevelAndPushStack("Scene_PVPMainGlobal");
    }

    public void OnBtn_ChallengeMode()
    {
        SoundManager.PlayEffectSound(eEffectSound.BUTTON_GAMESTART);
        PanelManager.ShowPanel("Panel_ChallengeMode");
    }

    public void OnBtn_Mail()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        UIPanel panel = PanelManager.GetPanel("Panel_MailBox");
        if (panel != null)
        {
            Panel_MailBox targetPanel = panel.GetComponent<Panel_MailBox>();
            targetPanel.ShowMailBox();
        }

        // Hides the mail badge after the mailbox is opened. CHECK_NEW_ICON sets it again on its
        // next run.
        ShowNewMailIcon(false);
    }
    #endregion

    public static void SetLicensePopup(bool isShowLicense)
    {
        isNeedToShowLicense = isShowLicense;
    }

    /// <summary>
    /// Set_License calls this. It starts the open effect coroutine on this component for every hole
    /// of the chosen theme, then resets the index so the effect plays only once.
    /// </summary>
    public void ShowThemeOpenEffect()
    {
        if (is_open_theme_index < 0)
        {
            return;
        }

        for (int i = 0; i < item_list.Count; i++)
        {
            if (item_list[i].Theme_Idx() == is_open_theme_index)
            {
                StartCoroutine(item_list[i].Set_OpenEffect());
            }
        }

        is_open_theme_index = -1;
    }
}
