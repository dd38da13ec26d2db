/*
 * Drives the step-selection screen for one licence. InitMain derives the theme from the licence
 * index, fills the title, background, story and a pooled row of step buttons, and then shows the
 * panel. A chosen step fills the mission slots and the start button through SetStepInfo. Starting
 * a game or claiming the all-clear reward sends a request and handles the reply in a coroutine.
 * The shared isSendPk flag blocks a second request until that reply arrives. Static flags set
 * before the panel opens pick one-time button effects, and SetStepButtonGroup clears them once the
 * buttons are built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Shared;
using FenretoLog;

public class Panel_SelectStep : MonoBehaviour
{
    // 상단 타이틀 UI
    public UILabel Text_Title;      // 테마 명
    public UISprite Sprite_ThemeIcon;  // 테마 아이콘

    // 팝업창 안에 들어있는 UI
    public UILabel Text_StepTitle;  // 선택한 스텝 명
    public UILabel Text_PlayHoleNum;    // 선택한 스텝의 홀 개수

    // 올크리어 보상버튼
    public Slot_AllClear Slot_AllClear;

    // 테마별 배경
    public GameObject Obj_Background;
    /// <summary>
    /// Background object currently drawn under Obj_Background; it is destroyed before a new one
    /// replaces it.
    /// </summary>
    GameObject Img_Background;
    /// <summary>
    /// Name of the background image last drawn, so SetBackground rebuilds only when the theme's
    /// image changes.
    /// </summary>
    string pre_theme_background_img = string.Empty;

    // 스텝 미션 정보
    public MissionSlot[] MissionSlot;       // UI
    public SelectStep_Mission Mission;    // 컨트롤러

    // 플레이 버튼
    public Btn_StartStep Btn_StartStep;

    // 스텝 버튼
    public GameObject Btn_Step;
    public StepButtonGroup ButtonGroup;     // 스텝 버튼 그룹
    public UIGrid Grid_StepButtonGroup;    // 하단 버튼 그룹
    public GameObject Obj_ViewCamera;  // 룰렛이 가려지도록 하는 카메라

    // index 정보
    int m_licence_idx = 0;
    /// <summary>
    /// Derived from the licence index in InitMain through transfer_gameidx with the THEME digit.
    /// </summary>
    int m_theme_idx = 0;
    /// <summary>
    /// Index of the step last passed to SetStepInfo; 0 means no step is chosen, and the start and
    /// bot-edit paths refuse to run then.
    /// </summary>
    int m_step_idx = 0; // step index
    /// <summary>
    /// Game index sent in the start request; it is copied into the shared stage data only after the
    /// server accepts the start.
    /// </summary>
    int m_game_idx = 0; // stage index

    /// <summary>
    /// Pool of step buttons that only grows; when a licence has fewer steps than the pool holds,
    /// the extra buttons are hidden instead of destroyed.
    /// </summary>
    List<Btn_Step> Btn_Steps = new List<Btn_Step>();

    /// <summary>
    /// Static so other screens can request the effect before this panel is built;
    /// SetStepButtonGroup consumes it and resets it to false.
    /// </summary>
    static bool isNeedToShowLockOpen = false;
    /// <summary>
    /// Step number whose button plays the complete effect, counted from 1; 0 means no effect. Like
    /// the flag above, it is reset after the buttons are set.
    /// </summary>
    static int isNeedToShowComplete = 0;

    static bool isNewThemeOpen = false;
    /// <summary>
    /// Set when a request is sent and cleared at the start of its response coroutine; the start and
    /// reward requests share it, so only one is in flight at a time.
    /// </summary>
    private bool isSendPk = false;

	// 봇 전략 수정용 기능
	public GameObject Btn_EditBotData;
	public Popup_InputBotSeq PopUp_InputBotSeq;

	// logBody
	private LOG_GAME_GAMESTART logGameStart = new LOG_GAME_GAMESTART();

    // world stage 정보
    private StageLicenceInfo licence_info = null;
    private Global_StageLicence LicenceClear_info = null;
    
    /// <summary>
    /// Entry point that fills the panel for a licence. The theme index is derived first because
    /// SetThemeInfo and SetBackground both look it up. The panel is activated only after the step
    /// buttons are built.
    /// </summary>
    public void InitMain( int licenceIndex )
    {
        m_theme_idx = GlobalStageModeData.transfer_gameidx(licenceIndex, GlobalStageModeData.StageGameDigit.THEME);
        m_licence_idx = licenceIndex;

        // All Clear Slot Info
        Slot_AllClear.SetAllClearInfo(licenceIndex);

        // 테마 상단 UI셋팅
        SetThemeInfo(m_theme_idx);

        // 배경으로 이미지 변경
        SetBackground(m_theme_idx);

        // 스토리 출력
        ShowStoryScript();

        // 스텝 버튼 셋팅
        SetStepButtonGroup();

        gameObject.SetActive(true);
    }

    // 테마 상단 UI셋팅
    void SetThemeInfo(int themeIndex)
    {
        // Returns early when the theme table has no entry, leaving the title and icon from the
        // previous licence.
        StageThemeInfo theme_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetThemeInfo(themeIndex);
        if (theme_info == null) return;

        int licenceIndex = GlobalStageModeData.transfer_gameidx(m_licence_idx, GlobalStageModeData.StageGameDigit.LICENSE);
        int number = (licenceIndex / (int)Mathf.Pow(10, (float)GlobalStageModeData.StageGameDigit.STEP) % 10);

        Text_Title.text = string.Format("{0}", Localization.Get(theme_info.name_key));
        Sprite_ThemeIcon.spriteName = theme_info.themeIcon;
        // The scale is set after MakePixelPerfect, so the icon takes its pixel-perfect size first
        // and is then shrunk to three quarters.
        Sprite_ThemeIcon.MakePixelPerfect();

        Sprite_ThemeIcon.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
    }

    void SetBackground(int themeIndex)
    {
        StageThemeInfo theme_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetThemeInfo(themeIndex);
        if (theme_info == null) return;

        string theme_background_img = theme_info.backgroundImg;
        // The image is rebuilt only when its name differs from the last one drawn, so reopening
        // the same theme keeps the existing object.
        if (pre_theme_background_img.CompareTo(theme_background_img) != 0)
        {
            pre_theme_background_img = theme_background_img;
            if( Img_Background != null )
            {
                Destroy( Img_Background );
            }
            // The new background is parented to Obj_Background in white.
            Img_Background = CDNImageDrawer.instance.MakeStageImageObject(theme_background_img,
                                                                    CDNImageDrawer.eStageImageDrawerType.BACKGROUND,
                                                                    Obj_Background, Color.white, -1 );
        }
    }

    void ShowStoryScript()
    {
        // The first-visit flag is stored per nickname and per licence, so each player and each
        // licence gets its own first-visit story.
        byte licence_open_flag = DataManager.GetData_Byte( string.Format("{0}_FIRST_VISIT_LICENSE_{1}", 
                                                                        CommonDataCenter.m_userInfo.gameNick,
                                                                        m_licence_idx), (byte)0 );

        // 오픈하기 전에 스토리 체크
        if (licence_open_flag == 0 || StoryScriptManager.Instance.isFirstVisit == true)
        {
            // The flag is written before the story is shown and saved right after, so the
            // first-visit story is not repeated on the next visit unless StoryScriptManager
            // reports isFirstVisit.
            DataManager.PutData_Byte(string.Format("{0}_FIRST_VISIT_LICENSE_{1}", CommonDataCenter.m_userInfo.gameNick,
                                                                        m_licence_idx), (byte)1 );

            StoryScriptManager.Instance.InitStory(eStoryScriptShowType.FIRST_VISIT_LICENSE, m_licence_idx, null);
            StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.FIRST_VISIT_LICENSE, m_licence_idx);
            DataManager.Save();
        }
        else // 이미 오픈을 했으면
        {
            // On later visits the visit story is shown only when no other story is running, so it
            // does not cut into one already on screen.
            if (false == StoryScriptManager.Instance.IsStoryActive())
            {
                StoryScriptManager.Instance.InitStory(eStoryScriptShowType.VISIT_LICENSE, m_licence_idx, null);

                StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.VISIT_LICENSE, m_licence_idx);
            }
        }
    }

    /// <summary>
    /// Builds the bottom step row from the licence table and the player's clear data. Both
    /// licence_info and LicenceClear_info must be set before GetStepProgress runs, because it reads
    /// both.
    /// </summary>
    void SetStepButtonGroup()
    {
        licence_info = ThreadSafeSingleton<Global_StageTable>.Instance.GetLicenceInfo(m_licence_idx);

        // With no licence entry or no steps, the buttons keep their earlier state and the one-time
        // effect flags are not reset.
        if (licence_info == null || licence_info.step == null) return;

        LicenceClear_info = CommonDataCenter.m_GlobalStageModeData.get_license_info(licence_info.index);

        MakeStepButton(licence_info.step.Count);

        int progress = GetStepProgress();

        int i = 0;
        // Steps are taken in the dictionary's value order, and each one is matched to the button
        // at the same position.
        foreach (StageStepInfo step_info in licence_info.step.Values)
        {
            if (i >= Btn_Steps.Count)
                break;

            SetStepButton(step_info, i, progress);
            i++;
        }

        // Hides pooled buttons left over from a licence that had more steps.
        for (int idx = i; idx < Btn_Steps.Count; idx++)
        {
            Btn_Steps[idx].gameObject.SetActive(false);
        }

		// The effect flags are cleared only after every button has read them, so each effect plays
		// on one build only.
		isNeedToShowComplete = 0;
        isNeedToShowLockOpen = false;

        // 왼쪽 끝으로 이동
        SetClippingCameraPosition(progress);
    }

    /// <summary>
    /// Clones the step prefab until the pool holds stepNum buttons, and never removes any. Each
    /// clone is named with a two-digit index, for example Btn_Step03 for the fourth.
    /// </summary>
    void MakeStepButton(int stepNum)
    {
        while (Btn_Steps.Count < stepNum)
        {
            GameObject step_button = (GameObject)Instantiate(this.Btn_Step);
            step_button.transform.parent = ButtonGroup.transform;
            step_button.transform.name = string.Format("Btn_Step{0:00}", Btn_Steps.Count);
            // The scale is set to one after reparenting under the button group.
            step_button.transform.localScale = new Vector3(1f, 1f, 1f);

            Btn_Step step = step_button.GetComponent<Btn_Step>();
            if (step != null)
                Btn_Steps.Add(step);

            UIButton button = step_button.GetComponent<UIButton>();
            if( button != null )
                ButtonGroup.AddButton(button);

            // 룰렛 안 가리기
            UIDragCamera dragCamera = step_button.GetComponent<UIDragCamera>();
            // Binds each button's drag to the view camera, so dragging on a button scrolls the row
            // instead of being swallowed by the button.
            UIDraggableCamera viewCamera = Obj_ViewCamera.GetComponent<UIDraggableCamera>();
            if (dragCamera != null && viewCamera != null)
                dragCamera.draggableCamera = viewCamera;
        }

        // Lays the grid out again so new buttons take their places in the row.
        Grid_StepButtonGroup.Reposition();
    }

    /// <summary>
    /// Returns how many steps are open, counted from 1. With no clear data it is 1. A stored
    /// progress at or above the step count is capped to the count. Example: 6 steps with stored
    /// progress 9 gives 6, and stored progress 3 gives 3.
    /// </summary>
    int GetStepProgress()
    {
        byte step_progress = 1;
        if (LicenceClear_info != null)
        {
            if (LicenceClear_info.progress < licence_info.step.Count)
            {
                step_progress = LicenceClear_info.progress;
            }
            else
            {
                // 마이그레이션 이후에 모든 스텝을 클리어 하고 이전씬으로 오는 경우
                step_progress = (byte)licence_info.step.Count;
            }
        }
        else
        {
            step_progress = 1;
        }
        return step_progress;
    }

    /// <summary>
    /// Chooses one button's state. Steps below progress are open, and of those the cleared ones
    /// show COMPLETE. An uncleared step at progress - 1 is the current one and gets true as the
    /// last argument. All later steps show LOCK. Example: progress 3 makes buttons 0 to 2 open and
    /// 3 onward locked.
    /// </summary>
    void SetStepButton(StageStepInfo step_info, int idx, int progress)
    {
        Btn_Steps[idx].gameObject.SetActive(true);

        if (idx < progress)     // progress 이하의 스텝은 모두 Open
        {

            Global_StageStep dic_step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info(step_info.index);

            // 스텝의 dictionary에 정보가 있고 isClear == true
            // 이미 클리어 했던 스텝인지 체크
            if (dic_step_info != null && dic_step_info.isClear == true)
            {				
                // isNeedToShowComplete counts from 1, so a value of 3 plays the complete effect on
                // button index 2.
                if( isNeedToShowComplete != 0 && ( idx == isNeedToShowComplete - 1) )
                {
					Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.COMPLETE, eBtnStepState_EF.COMPLETE, false);
				}
                else
                {
					Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.COMPLETE, eBtnStepState_EF.NONE, false );
				}
            }
            else
            {
                if( idx == progress - 1 )
                {
                    // The lock-open effect plays only on the current step and only when it is not
                    // yet cleared.
                    if(isNeedToShowLockOpen == true)
					    Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.OPEN, eBtnStepState_EF.LOCKOPEN, true);
                    else
					    Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.OPEN, eBtnStepState_EF.NONE, true);
				}
                else                            
				    Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.OPEN, eBtnStepState_EF.NONE, false);
            }
        }
        else
        {
            Btn_Steps[idx].SetStepButton(this, step_info, eBtnStepState.LOCK, eBtnStepState_EF.NONE, false);
        }	

        // 선택
        if (idx == progress - 1)
        {
            // Selects the current step's button in the group. A progress of 0 matches no index, so
            // nothing is selected then.
            ButtonGroup.SetButton(idx);
        }
    }

    /// <summary>
    /// Scrolls the view camera so the current step stays visible. Progress below 5 leaves x at 0.
    /// Otherwise x grows by 147 per step beyond 5, so progress 7 gives x = 147 * 2 = 294.
    /// </summary>
    void SetClippingCameraPosition(int progress)
    {
        Vector3 pos = Obj_ViewCamera.transform.localPosition;
        if (progress < 5)
        {
            pos.x = 0;
        }
        else
        {
            pos.x = (147 * (progress - 5));
        }
        Obj_ViewCamera.transform.localPosition = pos;
    }

    /// <summary>
    /// Shows one step's details in the popup and records it as the step to start. The title number
    /// is (index / 10) % 100, so index 1234567 gives 123456 % 100 = 56 and reads "STEP 56. " plus
    /// the localized description.
    /// </summary>
    public void SetStepInfo(StageStepInfo step_info, bool isLock)
    {
        if (step_info == null) return;

        m_step_idx = step_info.index;

        Mission.SetMissionGroup(step_info);

        int idx = (m_step_idx / 10) % 100;
        Text_StepTitle.text = string.Format("STEP {0}. {1}", idx, Localization.Get(step_info.desc));

        // The hole count shown is the number of maps in the step's base info.
        Text_PlayHoleNum.text = step_info.baseInfo.map.Count.ToString();

        // isLock only changes the start button's state; the token cost is passed in both cases.
        if (isLock)
        	this.Btn_StartStep.SetButton(eStateBtnStartStep.LOCK, step_info.playToken);
        else
        	this.Btn_StartStep.SetButton(eStateBtnStartStep.OPEN, step_info.playToken);
    }

    /// <summary>
    /// Lets the mission-clear sound play at most once per SetMissionGroup pass, even when several
    /// missions show their effect together.
    /// </summary>
    bool isPlayMissionSound = false;

    /// <summary>
    /// Fills each mission slot in order and marks the slots past the end of the list as EMPTY. It
    /// saves afterwards so the mission-effect flags written by SetMission persist.
    /// </summary>
    void SetMissionGroup(List<StageMissionInfo> mission)
    {
        isPlayMissionSound = false;

        for (int i = 0; i < this.MissionSlot.Length; i++)
        {
            if (i < mission.Count)
            {
                StageMissionInfo mission_info = mission[i];
                SetMission(mission_info, i);
            }
            else
            {
                this.MissionSlot[i].SetMissionState(eMissionSlotState.EMPTY);
            }
        }

        SetTotalStarNum(mission);
        DataManager.Save();
    }

    void SetMission(StageMissionInfo mission_info, int idx)
    {
        // Without a clear record for the current step, every mission is shown as not cleared.
        Global_StageStep step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info(m_step_idx);

        if (step_info == null || step_info.missions == null)
        {
            this.MissionSlot[idx].SetMissionSlot(mission_info, false, false);
            return;
        }

        Global_StageMission isClear_mission = GetMissionClearInfo(mission_info.index);

        if (isClear_mission != null && isClear_mission.isClear)
        {
            // A per-mission flag keyed on the mission id makes the clear effect play only the
            // first time a cleared mission is shown; the flag is set right after.
            if (DataManager.GetData_Byte("MissionEF_" + isClear_mission.id.ToString(), (byte)0) == 0)
            {
                if(!isPlayMissionSound)
                {
                    SoundManager.PlayEffectSound(eEffectSound.MISSION_CLEAR_EF);
                    isPlayMissionSound = true;
                }

                DataManager.PutData_Byte("MissionEF_" + isClear_mission.id.ToString(), (byte)1);
                this.MissionSlot[idx].SetMissionSlot(mission_info, true, true);
            }
            else
            {
                this.MissionSlot[idx].SetMissionSlot(mission_info, true, false);
            }
        }
        else
        {
            this.MissionSlot[idx].SetMissionSlot(mission_info, false, false);
        }
    }

    /// <summary>
    /// Scans the current step's clear record for the mission whose id equals mission_index and
    /// returns null when none matches.
    /// </summary>
    Global_StageMission GetMissionClearInfo(int mission_index)
    {
        Global_StageStep step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info(m_step_idx);

        for (int i = 0; i < step_info.missions.Count; i++)
        {
            Global_StageMission mission = step_info.missions[i];
            if (mission.id == mission_index)
                return mission;
        }

        return null;
    }

    /// <summary>
    /// Adds up the level of every mission in the given list as the total. It then adds the star
    /// value of each cleared mission in the step's clear record as the acquired count.
    /// </summary>
    void SetTotalStarNum(List<StageMissionInfo> mission)
    {
        int totalStarNum = 0;
        int acquiredStarNum = 0;
        for( int i = 0; i < mission.Count; i++ )
        {
            totalStarNum += mission[i].level;
        }

        Global_StageStep step_info = CommonDataCenter.m_GlobalStageModeData.get_step_info(m_step_idx);

        if (step_info != null && step_info.missions != null)
        {
            for (int i = 0; i < step_info.missions.Count; i++)
            {
                Global_StageMission step_mission = step_info.missions[i];
                if (step_mission.isClear)
                    acquiredStarNum += step_mission.star; 
            }
        }

    }

    public void OnBtn_Shop()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // The licence index is copied into the shared data center before the shop scene is pushed
        // onto the scene stack.
        CommonDataCenter.m_licence_idx = m_licence_idx;

        SceneChanger.instance.LoadLevelAndPushStack("Scene_ShopGlobal");

        // Leaving for the shop switches the music from the stage theme to the lobby theme.
        SoundManager.StopBGMStageMain();
        SoundManager.StartBGMLobby();
        CommonDataCenter.isNewShop = false;
    }

    public void OnBtn_Locker()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
    }

    void OnBtn_Promotion()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
    }

    public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // The panel is hidden before the main stage panel is asked to play its theme-open effect.
        gameObject.SetActive(false);

        UIPanel panel = PanelManager.GetPanel("Panel_StageGlobal_Main");
        if (panel != null)
        {
            StageGlobal_Main main = panel.GetComponent<StageGlobal_Main>();
            if (main != null)
            {
                main.ShowThemeOpenEffect();
            }
        }
    }

    public void OnBtn_Home()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // Loads the main scene directly instead of pushing it, and switches back to the lobby
        // music.
        SceneChanger.instance.LoadLevel("Scene_MainGlobal");

        SoundManager.StopBGMStageMain();
        SoundManager.StartBGMLobby();
    }

    public void OnBtn_License()
    {
        StageGlobal_Main.instance.OnBtn_License();
    }

    public void OnBtn_Help()
    {
        UIPanel panel = PanelManager.GetPanel("Panel_TotalHelp");
        if (panel != null)
        {
            Panel_TotalHelp new_inun_help_ui = panel.GetComponent<Panel_TotalHelp>();
            if (new_inun_help_ui != null)
            {
                new_inun_help_ui.Activate(PopupColorType.Blue);
            }
        }
    }

    public void OnBtn_AllClear()
    {
        SendPKGiveLicenceAllClearReward();
    }

    /// <summary>
    /// Asks the server for the licence all-clear reward. It does nothing for licence 0 or while
    /// another request is pending; GiveLicenceAllClearRewardResponseFunc handles the reply.
    /// </summary>
    void SendPKGiveLicenceAllClearReward()
    {
        if (m_licence_idx == 0) return;

        if (isSendPk) return;
        isSendPk = true;

        JALMETEC_PACKET.CS_GiveLicenceAllClearReward packet = new JALMETEC_PACKET.CS_GiveLicenceAllClearReward();
        packet.licenceIndex = m_licence_idx;

        string body = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/GiveLicenceAllClearReward.aspx", body, GiveLicenceAllClearRewardResponseFunc, false, true);
    }

    System.Collections.IEnumerator GiveLicenceAllClearRewardResponseFunc(WWW www)
    {
        yield return www;

        // The pending flag is cleared as soon as the reply arrives, whatever it holds.
        isSendPk = false;

        if (www.error == null)
        {
            JALMETEC_PACKET.SC_GiveLicenceAllClearReward spacket = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_GiveLicenceAllClearReward>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			// 메모리 캐시 정보 에러
			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				// A cache error shows its own popup and stops, without the error report made for
				// other codes.
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

            if (spacket.error_info.error_code == 0)
            {
                PopupManager.ViewPopup1(Localization.Get("SELECT_STEP_ALL_CLEAR_SUCCESS"));

                // dictionary에 올클리어 정보 저장
                Global_StageLicence licenseClear_info = CommonDataCenter.m_GlobalStageModeData.get_license_info(m_licence_idx);
                // On success the local licence record is marked as rewarded and stored back, so
                // the reward state is kept without reloading from the server.
                licenseClear_info.isReceiveAllClearReward = true;
                CommonDataCenter.m_GlobalStageModeData.set_license_info(licenseClear_info);

                Slot_AllClear.SetButton(false);
                Slot_AllClear.ShowClearEffect();

                SoundManager.PlayEffectSound(eEffectSound.STAGE_ALL_CLEAR);
            }
            else
            {
				// Other error codes are reported and then shown through a popup whose text key is
				// the error code's name.
				PacketManager.Instance.SendErrorReport(spacket.error_info);

                PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()));
            }
        }
    }

    // 게임 시작
    public void OnBtn_GameStart()
    {
        // 코인이 없으면 띄움
        if (CommonDataCenter.GetTEEPEG() < Btn_StartStep.GetTokenNum())
        {
            // When the player's play tokens are fewer than the step's cost, the quick-buy popup
            // opens instead of starting.
            PopupManager.ViewQuickBuy(4, eGlobal_ItemType.PLAY_TOKEN);
            return;
        }

        // The default-item notice is shown at most once per nickname. Its flag is written when the
        // popup opens, before the player answers, and the popup's confirm callback sends the start
        // request.
        if (DataManager.GetData_Byte("DEFAULT_ITEM_NOTICE" + CommonDataCenter.m_userInfo.gameNick, (byte)0) != 1 && CheckDefaultCostume())
        {
            PopupManager.ViewPopup2(Localization.Get("NOTIFY_STAGE_DEFAULT_ITEM"), SendPKS_CS_START_GAME, null, PopupColorType.Yellow); 
            DataManager.PutData_Byte("DEFAULT_ITEM_NOTICE" + CommonDataCenter.m_userInfo.gameNick, (byte)1);
        }
        else
        {
            SendPKS_CS_START_GAME();
        }
    }


    /** 기본 아이템을 장착했는지 체크 */
    private bool CheckDefaultCostume()
    {
        // Step indices above 900000 skip the check and return false.
        if (m_step_idx > 900000)
        {
            return false;
        }

        CharacterInstanceDetail curCharDetail = CommonDataCenter.GetCharacterDetail();
        if (curCharDetail == null)
        {
            return false;
        }

        List<Global_ClothesItemInstance> equippedItemList = curCharDetail.costume_item_list;
        if (equippedItemList == null)
        {
            return false;
        }

        // Collects the clothes types of the equipped items that are base clothes. It then returns
        // true as soon as any clothes item from GetPlayerClothesItems has one of those types.
        // Example: an equipped base item of type 2 plus an inventory item of type 2 gives true.
        List<byte> baseClothesType = new List<byte>();
        for (int i = 0; i < equippedItemList.Count; ++i)
        {
            Global_ClothesItemInfo cti = Global_ClothesItemTable.GetItemInfo(equippedItemList[i].item_index);
            if (cti != null && cti.is_base_clothes == 1)
            {
                baseClothesType.Add(cti.clothes_type_cd);
            }
        }

        List<long> playerClothesUids = CommonDataCenter.m_Inventory.GetPlayerClothesItems();
        for (int i = 0; i < playerClothesUids.Count; i++)
        {
            InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> curItem = CommonDataCenter.m_Inventory.GetClothesItem(playerClothesUids[i]);
            for (int j = 0; j < baseClothesType.Count; j++)
            {
                if (curItem.info.clothes_type_cd == baseClothesType[j])
                {
                    return true;
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Sends the normal start request for the chosen step. It refuses when no step is chosen or
    /// another request is pending, and clears the bot-editing mode.
    /// </summary>
    void SendPKS_CS_START_GAME()
    {
        if (m_step_idx == 0) return;

        if (isSendPk) return;
        isSendPk = true;

        m_game_idx = m_step_idx;
        CommonDataCenter.isEditingBotData = false;

        JALMETEC_PACKET.CS_StartStageGlobal packet = new JALMETEC_PACKET.CS_StartStageGlobal();
        packet.gameId = m_game_idx;

        // The last-shot record is zeroed before every start.
        CommonDataCenter.m_LastShotInfo.Set(0f, 0f, 0f, 0);

        string body = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/StartStage.aspx", body, StartStageResponseFunc, true, false);
    }

    /// <summary>
    /// Start variant for edited bot data. It carries the chosen bot sequences and sets
    /// isEditingBotData. It does not check for step 0, because OnBtn_StartEditingBotData checks
    /// before calling.
    /// </summary>
    void SendPKS_CS_START_GAME(int game_idx, List<LoadStageBotDataInfo> loadBotList)
    {
        if (isSendPk) return;
        isSendPk = true;

        m_game_idx = game_idx;
        CommonDataCenter.isEditingBotData = true;

        JALMETEC_PACKET.CS_StartStageGlobal packet = new JALMETEC_PACKET.CS_StartStageGlobal();
        packet.gameId = game_idx;
        packet.loadBotSeqs = loadBotList;

        CommonDataCenter.m_LastShotInfo.Set(0f, 0f, 0f, 0);

        string body = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/StartStage.aspx", body, StartStageResponseFunc, true, false);
    }

    /// <summary>
    /// Handles the start reply. A parse failure is reported with its first stack frame and ends the
    /// coroutine. Known error codes each get their own popup and stop. On success the shared game
    /// state is filled before the in-game scene is loaded and the start log is sent.
    /// </summary>
    System.Collections.IEnumerator StartStageResponseFunc(WWW www)
    {
        yield return www;

        isSendPk = false;

        if (www.error == null)
        {
            JALMETEC_PACKET.SC_StartStageGlobal packet = null;

            try
            {
                packet = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_StartStageGlobal>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            }
            catch (System.Exception e)
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e, true);
                System.Diagnostics.StackFrame sf = st.GetFrame(0);

                string error = string.Format("Exception: {0}, Stack: {1}, asy: {2}", e.Message, sf != null ? sf.ToString() : string.Empty, PacketManager.Instance.asy);

                PacketManager.Instance.SendErrorReport("StartStageResponseFunc", error);
                yield break;
            }

            // A reply with no packet or no error block is dropped with no popup.
            if (packet == null || packet.error_info == null)
            {
                yield break;
            }

            if (packet.error_info.error_code != 0)
            {
				// 메모리 캐시 정보 에러
				if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
				}
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
                {
                    PacketManager.Instance.ShowNotExistsProgressGame();
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_YOU_HAVE_ALREADY_JOIN_IN_GAME)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_69"));
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_EXISTS_GAME_INDEX)
                {
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_70"));
                    yield break;
                }
                else if (packet.error_info.error_code == eErrorCode.ERR_NOT_ENOUGH_PLAY_TOKEN)
                {
                    // The server's token check opens the same quick-buy popup as the local check
                    // in OnBtn_GameStart.
                    PopupManager.ViewQuickBuy(4, eGlobal_ItemType.PLAY_TOKEN);
                    yield break;
                }

                // Codes without their own branch are reported and shown through a popup keyed by
                // the error code's name.
                PacketManager.Instance.SendErrorReport(packet.error_info);

                PopupManager.ViewPopup1(Localization.Get(packet.error_info.error_code.ToString()));
                yield break;
            }
            // From here the start has been accepted. The button effect and sound play, and the bot
            // data, player order and game mode are copied into the shared data center for the game
            // scene.
            Btn_StartStep.StartGame_EF();
            SoundManager.PlayEffectSound(eEffectSound.BUTTON_GO);

            CommonDataCenter.m_BotDataList = packet.botDatas.Values.ToList();

            CommonDataCenter.m_PlayerOrder = packet.playerOrder;

            CommonDataCenter.GameMode = eGameMode.StageModeGame;
            CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;

            CommonDataCenter.m_GlobalStageModeData.game_idx = m_game_idx;
            // The shot setup is reset before the usable skill count from the reply is set, so no
            // value is left from an earlier game.
            CommonDataCenter.m_progressGameInfo.shot_init.Reset();
            CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = packet.usableSkillCount;
            CommonDataCenter.m_progressHoleScore.Reset((int)CommonDataCenter.m_StageModeData.current_hole_idx);
            CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
            CommonDataCenter.m_licence_idx = m_licence_idx;

            // Wind is copied both into the game environment and into the first shot's setup.
            CommonDataCenter.game_environment.wind_dir = packet.gameEnvironment.wind_dir;
            CommonDataCenter.game_environment.wind_speed = packet.gameEnvironment.wind_speed;
            CommonDataCenter.game_environment.events = packet.gameEnvironment.events;

            CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = packet.gameEnvironment.wind_dir;
            CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = packet.gameEnvironment.wind_speed;

            // 랜덤박스 보상정보를 초기화 한다.
            CommonDataCenter.m_userInfo.picked_random_box = 0;

            // 훈련하기 모드 체크
            if (CommonDataCenter.m_GlobalStageModeData.isVSMode == true)
            {
                // In VS mode a stored JSON list of game indices decides the skip flag: it is true
                // only when this game index is in the list. When isVSMode is false, m_IsVsModeSkip
                // keeps its old value.
                string vs_mode_check = DataManager.GetData_String("VS_MODE_CHECK");

                if (vs_mode_check != null)
                {
                    List<int> check_list = LitJson.JsonMapper.ToObject<List<int>>(vs_mode_check);

                    if (check_list.Contains( m_game_idx ) == true)
                    {
                        CommonDataCenter.m_IsVsModeSkip = true;
                    }
                    else
                    {
                        CommonDataCenter.m_IsVsModeSkip = false;
                    }
                }
                else
                    CommonDataCenter.m_IsVsModeSkip = false;
            }


            SoundManager.StopBGMStageMain();

            // The token and gold balances from the reply replace the local ones, and the top menu
            // is redrawn to show them.
            CommonDataCenter.SetTEEPEG(packet.token);
            CommonDataCenter.SetGOLD(packet.money);

            CommonTopMenuGlobal.UpdateTopMenu();
            CommonDataCenter.m_GlobalStageModeData.aquired_star = packet.star;

            // 로딩 시작 시간 저장
            MissionDataCenter.SetLoadingStartTime(Time_Handler.ServerTime);

            SceneChanger.instance.LoadLevel("Scene_InGameGlobal");

            // The start log is filled from the reply and the shared counters. UseTee is fixed at 1
            // and the gold and cash costs at 0. It is sent after the scene load has been
            // requested.
            LOG_GAME_GAMESTART logbody = new LOG_GAME_GAMESTART();

            logbody.PlayKey = packet.gameSeq;
            logbody.PlayMode = ((int)packet.playMode).ToString();
            logbody.Stage = m_game_idx;
            logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
            logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
            logbody.TopClear = CommonDataCenter.m_slog_TopClear;
            logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
            logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
            logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
            logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
            logbody.AutoPlay = "N";
            logbody.UseTee = 1;
            logbody.UseGold = 0;
            logbody.UseCash = 0;
            logbody.MyTee = CommonDataCenter.GetTEEPEG();
            logbody.MyGold = CommonDataCenter.GetGOLD();
            logbody.MyCash = CommonDataCenter.GetCASH();
            CommonDataCenter.m_slog_GetStoneLv1.Init();

            FenretoLogManager.Instance.SendLog_GAME_GAMESTART(logbody);

            // The game sequence is kept so later logs can refer to this play.
            CommonDataCenter.m_slog_GameSeq = packet.gameSeq;
        }
    }

	// 수정된 봇 전략 데이터 사용
	public void OnBtn_EditBotData()
	{
		// The bot-edit popup opens only once a step is chosen, and it receives that step's index.
		if (m_step_idx != 0)
		{
			PopUp_InputBotSeq.SetStepIndex(m_step_idx);
            PopUp_InputBotSeq.gameObject.SetActive(true);
		}
	}

	public void OnBtn_InputBotSeqCancel()
	{
        PopUp_InputBotSeq.gameObject.SetActive(false);
	}

	public void OnBtn_StartEditingBotData()
	{
		// Starts with the popup's bot list only when a step is chosen and the list is not null.
		List<LoadStageBotDataInfo> loadBotList = PopUp_InputBotSeq.LoadBotInfoList;
		if (m_step_idx != 0 && loadBotList != null)
		{
			SendPKS_CS_START_GAME(m_step_idx, loadBotList);
		}
	}

    /// <summary>
    /// Called before the panel is built so the next SetStepButtonGroup plays the lock-open effect
    /// on the current step.
    /// </summary>
    public static void SetLockOpenEffect()
    {
        isNeedToShowLockOpen = true;
    }
    public static bool GetLockOpenEffect()
    {
        return isNeedToShowLockOpen;
    }

    /// <summary>
    /// completeHoleNum counts from 1, and 0 turns the effect off; it is cleared by the next
    /// SetStepButtonGroup.
    /// </summary>
    public static void SetCompleteEffect(int completeHoleNum)
    {
        isNeedToShowComplete = completeHoleNum;
    }

    /// <summary>
    /// Sets a static flag shared by every instance of this panel.
    /// </summary>
    public static void SetThemeOpen()
    {
        isNewThemeOpen = true;
    }
}
