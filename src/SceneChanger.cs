/*
 * Keeps a single persistent component that turns the Escape key into a per-scene "close the top
 * layer or go back" action and runs every scene change. LoadLevel records a destination and raises
 * m_bBegin, sometimes only after a friend-list request finishes. Update consumes that flag on the
 * next frame and starts LoadNextLevelAsync, which passes through Scene_Empty before loading the
 * destination. A stack of scene names lets LoadBeforeScene return to the scene that pushed it. A
 * server-status callback registered in Awake can send the player back to the login scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a byte payload with an index, a type or a name. Each constructor fills only some fields;
/// the rest keep their defaults (0 for index and type, null for name).
/// </summary>
public class ResourceResponse
{
    public int index;
    public byte[] data;
    public int type;
    public string name;

	public ResourceResponse(int index_in, byte[] data_in)
	{
		index = index_in;		
		data = data_in;
	}
	
	public ResourceResponse(int index_in, int type_in, byte[] data_in)
	{
		index = index_in;
		type = type_in;
		data = data_in;
	}
	
	public ResourceResponse(string name_in, byte[] data_in)
    {
        name = name_in;
        data = data_in;
    }
}

public class SceneChanger : MonoBehaviour
{
    private static SceneChanger _instance;

    /// <summary>
    /// Set to true when a scene change is requested or finished while PVPConnector reports a
    /// created room; nothing in this class sets it back to false.
    /// </summary>
    public bool m_bCoercionMoves = false;
    /// <summary>
    /// Raised by GoToLoginScene and cleared by LoadNextLevelAsync after its half-second wait.
    /// </summary>
    public bool m_bCoercionLoginMove = false;
    /// <summary>
    /// Receives the lastPanelName argument on each LoadBeforeScene call, so it becomes "" when that
    /// argument is omitted.
    /// </summary>
    public string m_strLastPanel = string.Empty;

    /// <summary>
    /// One-shot request flag. Update resets it on the next frame and may start the loading
    /// coroutine; Escape handling is skipped on any frame it is true.
    /// </summary>
    private bool m_bBegin = false;

    /// <summary>
    /// Scene name waiting to be loaded; null means nothing is pending. LoadNextLevelAsync clears it
    /// once both loads finish.
    /// </summary>
    public string m_strDestLevel = null;

    /// <summary>
    /// True while LoadNextLevelAsync runs; it blocks Escape handling and stops Update from starting
    /// a second coroutine.
    /// </summary>
    bool m_bLoadingCheck = false;
    /// <summary>
    /// Seconds spent waiting on the two async loads. It is reset only at the start of a transition,
    /// so both loads share one 100-second budget.
    /// </summary>
    float m_floadTimeCheck = 0.0f;

    AsyncOperation async;

    /// <summary>
    /// History of scene names: LoadLevelAndPushStack pushes the current scene and LoadBeforeScene
    /// pops it.
    /// </summary>
    Stack<string> m_SceneManage = new Stack<string>();


    /// <summary>
    /// Returns the cached instance, otherwise one found in the loaded scene, otherwise a new
    /// "SceneChanger" GameObject carrying the component; the result is cached for later calls.
    /// </summary>
    public static SceneChanger instance
    {
        get
        {
            if (_instance == null)
            {                
                _instance = FindObjectOfType(typeof(SceneChanger)) as SceneChanger;

                if (_instance == null)
                {
                    _instance = new GameObject("SceneChanger").AddComponent<SceneChanger>();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Caps the frame rate at 45 and registers the server-check callback with the JSON mapper.
    /// DontDestroyOnLoad keeps this object, its scene stack and any pending destination alive
    /// across the scene loads it starts.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 45;

        LitJson.JsonMapper.SetCallback_ServerCheck(Callback_ServerCheck);

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Drops any pending destination so OnEnable and Update have nothing to load.
    /// </summary>
    public void Initialize()
    {
        m_strDestLevel = null;
    }

    /// <summary>
    /// Stops a second quit confirmation from opening while one is shown; only CallBack_Cancel
    /// clears it.
    /// </summary>
    bool m_bQuitPopupOpened = false;

    /// <summary>
    /// If a destination is still pending when the component is re-enabled, loads it directly,
    /// without the loading panel or the Scene_Empty step.
    /// </summary>
    public void OnEnable()
    {
        if (m_strDestLevel != null)
            Application.LoadLevel(m_strDestLevel);
    }

    /// <summary>
    /// In any scene except Scene_InGameGlobal and Scene_Login, asking for the scene already loaded
    /// does nothing. For example, LoadLevel("Scene_ShopGlobal") from Scene_ShopGlobal returns at
    /// once, while LoadLevel("Scene_Login") from Scene_Login reloads it.
    /// </summary>
    public void LoadLevel(string strSceneName)
    {
        if (Application.loadedLevelName == "Scene_InGameGlobal" || Application.loadedLevelName == "Scene_Login")
        {
        }
        else
        {
            if (Application.loadedLevelName == strSceneName)
                return;
        }

        m_strDestLevel = strSceneName;

        // When new friend data is flagged, scenes other than in-game and login fetch the friend
        // list first. FriendInfoListResponseFunc then raises m_bBegin, so the load waits for the
        // request to complete.
        if (Time_Handler.Instance.m_is_new_frnd)
        {
            if (Application.loadedLevelName == "Scene_InGameGlobal" || Application.loadedLevelName == "Scene_Login")
                m_bBegin = true;
            else
                SendFriendInfoList();
        }
        else
        {
            m_bBegin = true;
        }
    }

    /// <summary>
    /// Both connectors are disconnected before the application quits.
    /// </summary>
    public void CallBack_Quit()
	{ 
        PVPConnector.Instance.Disconnect();
        ChatConnector.Instance.Disconnect();

        Application.Quit();
    }

    void CallBack_Cancel()
    {
        m_bQuitPopupOpened = false;
    }

    /// <summary>
    /// Each frame, packet processing on both connectors is held while a level is loading and
    /// released otherwise; a flag is written only when its value has to change.
    /// </summary>
    void Update()
    {
        if (Application.isLoadingLevel)
        {
            if (PVPConnector.Instance.PendingProcessPacket == false)
                PVPConnector.Instance.PendingProcessPacket = true;

            if (ChatConnector.Instance.PendingProcessPacket == false)
                ChatConnector.Instance.PendingProcessPacket = true;
        }
        else
        {
            if (PVPConnector.Instance.PendingProcessPacket)
                PVPConnector.Instance.PendingProcessPacket = false;

            if (ChatConnector.Instance.PendingProcessPacket)
                ChatConnector.Instance.PendingProcessPacket = false;
        }

        // Escape is handled only on frames with no pending load request.
        if (m_bBegin == false)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && m_bLoadingCheck == false)
            {
                SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f); 
               
                // An active story-script panel takes the key with no further action; the button
                // sound has already played by then.
                UIPanel _panel = PanelManager.GetPanel("Panel_StoryScript");
                if (_panel != null && _panel.gameObject.activeSelf == true)
                    return;

                // Checked in this order: the in-game scene, Scene_Empty (ignored), tutorial, any
                // open generic popup, then the per-scene switch. A scene missing from the switch
                // gets no back-key action.
                if (Application.loadedLevelName == "Scene_InGameGlobal")
                {
                    if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.STAGE)
                        OnBackKey_InGameGlobal_StageMode();
                    else
                        OnBackKey_InGameGlobal_PvpMode();
                }
                else if (Application.loadedLevelName == "Scene_Empty")
                {
                    return;
                }
                else if(Tutorial_Manager.Instance.is_tutorial == true)
                {
                    OnBackKey_Tutorial();                    
                }
                else if (PopupManager.IsPopupActive())
                {
                    PopupManager.PopupEscape();
                }
                else
                {
                    switch (Application.loadedLevelName)
                    {
                        case "Scene_CreateCharacterGlobal":
                            OnBackKey_CreateCharacterGlobal();
                            break;
                        case "Scene_MainGlobal":
                            OnBackKey_MainGlobal();
                            break;
                        // Login shares the main-scene handler, so it shows the quit prompt when
                        // none of the listed main panels is open.
                        case "Scene_Login":
                            OnBackKey_MainGlobal();
                            break;
                        case "Scene_LockerRoom":
                            OnBackKey_LockerRoom();
                            break;
                        case "Scene_ProfileInfo":
                            OnBackKey_ProfileInfo();
                            break;
                        case "Scene_ShopGlobal":
                            OnBackKey_ShopGlobal();
                            break;
                        case "Scene_PVPMainGlobal":
                            OnBackKey_PvpMainGlobal();
                            break;
                        case "Scene_GameChoice":
                            OnBackKey_GameChoice();
                            break;
                    }
                }
            }
        }
        else
        {
            // The request is consumed even when a load is already running; in that case no new
            // coroutine starts for it.
            m_bBegin = false;

            if (m_strDestLevel != null && m_bLoadingCheck == false)
            {
                StartCoroutine(LoadNextLevelAsync());
            }
        }
    }

    /// <summary>
    /// Closes an open popup first; otherwise shows a notice popup. Tutorial runs do not get the
    /// generic popup check in Update, so the check is repeated here.
    /// </summary>
    void OnBackKey_Tutorial()
    {        
        if (PopupManager.IsPopupActive() == true)
        {
            PopupManager.PopupEscape();
            return;
        }

        string content = Localization.Get("POPUP1_196");
        PopupManager.ViewPopup1(content, null, PopupColorType.Blue, false);   
    }

    #region InGameGlobal

    /// <summary>
    /// Each branch returns after handling one layer, so one key press closes only the first open
    /// item. The order is: the listed panels, the scoreboard, the stage result, in-game UI popups,
    /// the exit popup, and finally the back button.
    /// </summary>
    void OnBackKey_InGameGlobal_StageMode()
    {
        List<string> panelNameList = new List<string>();
        panelNameList.Add("Popup_ChallengeResult");
        panelNameList.Add("Panel_ChallengeBetting");
        panelNameList.Add("Popup_ChallengeMissionInfo");
        panelNameList.Add("InGame_Scoreboard_Help");
        panelNameList.Add("Panel_TotalHelp");

        for (int i = 0; i < panelNameList.Count; ++i)
        {
            var panelName = panelNameList[i];
            UIPanel _panel = PanelManager.GetPanel(panelName);
            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
                PanelManager.ShowPanel(panelName, false);
                return;
            }
        }

        // The scoreboard is found by searching the scene on every press instead of through
        // PanelManager.
        Panel_Scoreboard scoreboard = FindObjectOfType<Panel_Scoreboard>();
        if (scoreboard != null && scoreboard.gameObject.activeSelf == true)
        {
            scoreboard.OnClick_Next();
            return;
        }

		
		UIPanel _resultPanel = PanelManager.GetPanel("InGameUI_StageResult");
		if (_resultPanel != null && _resultPanel.gameObject.activeSelf == true) {
			
			InGameUI_StageResult _result = _resultPanel.GetComponent<InGameUI_StageResult>();
			
			// Without an InGameUI_StageResult component, the key falls through to the checks that
			// follow.
			if (_result != null)
			{
				_result.Hide();
				return;
			}
				
		}
		
        // 인게임 UI 팝업 체크
        if (GameManager.instance != null)
        {
            if (GameManager.instance.InGameUI.isPopupActive())
            {
                GameManager.instance.InGameUI.ClosePopup();
                return;
            }
        }

        UIPanel _ExitPopup = PanelManager.GetPanel("InGame_Popup_ExitGame");
        if (_ExitPopup != null)
        {
            InGame_Popup_ExitGame _popup = _ExitPopup.GetComponent<InGame_Popup_ExitGame>();
            
			if (_popup != null && _popup.gameObject.activeSelf)
            {
                _popup.OnBtn_Cancel();
                return;
            }
        }

        // During a tutorial the final back action is skipped, so the key does nothing once no
        // popup or panel is open.
        if (Tutorial_Manager.Instance.is_tutorial == false)
        {
            GameManager.GetInGameUI().OnBtn_Back();
        }
    }


    /// <summary>
    /// Same layering as stage mode, but with a generic popup check. The final back button is called
    /// even during a tutorial.
    /// </summary>
    void OnBackKey_InGameGlobal_PvpMode()
    {
        List<string> panelNameList = new List<string>();
        panelNameList.Add("InGame_Scoreboard_Help");
        panelNameList.Add("Panel_TotalHelp");

        for (int i = 0; i < panelNameList.Count; ++i)
        {
            var panelName = panelNameList[i];
            UIPanel _panel = PanelManager.GetPanel(panelName);
            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
                PanelManager.ShowPanel(panelName, false);
                return;
            }
        }

        Panel_Scoreboard scoreboard = FindObjectOfType<Panel_Scoreboard>();
        if (scoreboard != null && scoreboard.gameObject.activeSelf == true)
        {
            scoreboard.OnClick_Next();
            return;
        }

        // 일반 팝업
        if (PopupManager.IsPopupActive())
        {
            PopupManager.PopupEscape();
            return;
        }

        // 인게임 UI 팝업 체크
        if (GameManager.instance != null)
        {
            if (GameManager.instance.InGameUI.isPopupActive())
            {
                GameManager.instance.InGameUI.ClosePopup();
                return;
            }
        }

        GameManager.GetInGameUI().OnBtn_Back();
    }

    #endregion InGameGlobal

    #region CreateCharacterGlobal

    /// <summary>
    /// Unlike the other handlers, closing Panel_Stat does not return. CreateCharacter_Main still
    /// gets the key in the same press.
    /// </summary>
    void OnBackKey_CreateCharacterGlobal()
    {        
        List<string> panelNameList = new List<string>();
        bool isEscapeExecuted = false;

        panelNameList.Add("Panel_Stat");

        for (int i = 0; i < panelNameList.Count; ++i)
        {
            var panelName = panelNameList[i];
            UIPanel _panel = PanelManager.GetPanel(panelName);
            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
                PanelManager.ShowPanel(panelName, false);
                isEscapeExecuted = true;
                break;
            }
        }

        // OnBackKeyFunc returns whether the main view used the key; that value is OR-ed into the
        // flag so either handler can suppress the quit prompt.
        UIPanel _panel1 = PanelManager.GetPanel("CreateCharacter_Main");
        if (_panel1 != null && _panel1.gameObject.activeSelf == true)
        {
            CreateCharacterGlobal_Main createMainView = _panel1.GetComponent<CreateCharacterGlobal_Main>();
            if (createMainView != null)
            {
                isEscapeExecuted |= createMainView.OnBackKeyFunc();
            }
        }

        // The quit prompt appears only when no panel was closed and CreateCharacter_Main did not
        // handle the key. OnBackKeyFunc's result is combined with the earlier flag.
        if (isEscapeExecuted == false && m_bQuitPopupOpened == false)
        {
            PopupManager.ViewPopup2(Localization.Get("POPUP2_11"), CallBack_Quit, CallBack_Cancel, PopupColorType.Yellow);
            m_bQuitPopupOpened = true;
        }
    }

    #endregion CreateCharacterGlobal
    
    #region MainGlobal

    /// <summary>
    /// Closes the first open panel in list order; if none is open, offers to quit the application.
    /// </summary>
    void OnBackKey_MainGlobal()
    {
        List<string> panelNameList = new List<string>();
        bool isEscapeExecuted = false;

        panelNameList.Add("Panel_TotalHelp");
        panelNameList.Add("Popup_CostumeInfo");
        panelNameList.Add("Popup_CardPackResult");
        panelNameList.Add("Popup_ShopNew");
        panelNameList.Add("Panel_DailyBonus");
        panelNameList.Add("Main_LobbyChat");
        panelNameList.Add("Main_Achievement");
        panelNameList.Add("Panel_Credit");
        panelNameList.Add("Panel_MainSetting");
        panelNameList.Add("Panel_MailBox");
        panelNameList.Add("CashShopPopup");
        panelNameList.Add("Panel_AttendanceReward");
        panelNameList.Add("Popup_InviteSocialFriends");
        panelNameList.Add("Popup_FriendsInfo");
        panelNameList.Add("Panel_EventList");
        for (int i = 0; i < panelNameList.Count; ++i)
        {
            var panelName = panelNameList[i];
            UIPanel _panel = PanelManager.GetPanel(panelName);
            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
                // The settings panel is closed through its own Hide. If that component is missing,
                // nothing closes, yet the key still counts as handled and no quit prompt appears.
                if (panelName == "Panel_MainSetting")
                {
                    var settingPanel = _panel.GetComponent<Panel_MainSetting>();
                    if (settingPanel != null)
                    {
                        settingPanel.Hide();
                    }
                }
                else
                {
                    PanelManager.ShowPanel(panelName, false);
                }
                isEscapeExecuted = true;
                break;
            }
        }

        if (isEscapeExecuted == false && m_bQuitPopupOpened == false)
        {
            PopupManager.ViewPopup2(Localization.Get("POPUP2_11"), CallBack_Quit, CallBack_Cancel, PopupColorType.Yellow);
            m_bQuitPopupOpened = true;
        }
    }

    #endregion MainGlobal
    
    #region LockerRoom

    /// <summary>
    /// Only the generic case breaks out of the loop. The costume-enchant and base-club-upgrade
    /// cases keep scanning, so one press can close several panels. For example, with
    /// Panel_CostumeEnchant and Popup_MiniProfile both open, the enchant panel is closed and then
    /// Popup_MiniProfile is hidden.
    /// </summary>
    void OnBackKey_LockerRoom()
    {
        List<string> panelNameList = new List<string>();
        bool isEscapeExecuted = false;
        
        panelNameList.Add("CashShopPopup");
        panelNameList.Add("Panel_TotalHelp");
        panelNameList.Add("Popup_ClubMatOptionChangeConfirm");
        panelNameList.Add("Popup_ClubMatOptionChange");
        panelNameList.Add("Popup_ClubMaterialChange");
        panelNameList.Add("Popup_ClubEnchant");
        panelNameList.Add("Popup_BallInfo");
        panelNameList.Add("Popup_BaseClubInfo");
		panelNameList.Add("Popup_EquipItemList");
        panelNameList.Add("Popup_PassiveOptionInfo");
        panelNameList.Add("Popup_BaseClubUpgrade");
		panelNameList.Add("Popup_ClubSkinSkillUpgrade");
		panelNameList.Add("Popup_ClubSkinSkillInfo");
		panelNameList.Add("Panel_ClubSkinChange");
		panelNameList.Add("Popup_CostumeClassUp");
		panelNameList.Add("Panel_CostumeEnchant");
        panelNameList.Add("Popup_CostumeInfo");
        panelNameList.Add("Panel_EventList");
        panelNameList.Add("Popup_MiniProfile");
        

        for (int i = 0; i < panelNameList.Count; ++i)
        {
            var panelName = panelNameList[i];
            UIPanel _panel = PanelManager.GetPanel(panelName);
            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
                // 엔첸트 - 치장아이템 개별 처리. 
                if (panelName == "Panel_CostumeEnchant")
                {
                    ShopCostume_Enchant enchantPanel = _panel.GetComponent<ShopCostume_Enchant>();
                    if (enchantPanel != null)
                    {
                        enchantPanel.Close();
                    }
                }
                // 몸체 강화는 로딩 팝업에 대한 처리. 
                else if (panelName == "Popup_BaseClubUpgrade")
                {
                    // While any loading panel is counted, the upgrade popup stays open, but the
                    // key still counts as handled, so the scene does not change.
                    if (LoadingPanelManager.GetLoadingCount() <= 0)
                    {
                        var baseclubUpgradePopup = _panel.GetComponent<Popup_BaseClubUpgrade>();
                        if (baseclubUpgradePopup != null)
                        {
                            baseclubUpgradePopup.HidePopup();
                        }
                    }
                }
                else
                {
                    PanelManager.ShowPanel(panelName, false);
                    break;
                }
                isEscapeExecuted = true;
            }
        }

        // With nothing closed, returns to the scene on top of the history stack, or to
        // Scene_MainGlobal if the stack is empty.
        if (isEscapeExecuted == false)
        {
            LoadBeforeScene();
        }
    }

    #endregion LockerRoom

    #region ShopGlobal

    /// <summary>
    /// Closes the first open listed panel, then the costume list; only when neither is open does it
    /// go back a scene.
    /// </summary>
    void OnBackKey_ShopGlobal()
    {
        List<string> panelNameList = new List<string>();
        bool isEscapeExecuted = false;
        
        panelNameList.Add("CashShopPopup");
        panelNameList.Add("Panel_TotalHelp");
        panelNameList.Add("Popup_CostumeInfo");
        
        for (int i = 0; i < panelNameList.Count; ++i)
        {
            var panelName = panelNameList[i];
            UIPanel _panel = PanelManager.GetPanel(panelName);
            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
                PanelManager.ShowPanel(panelName, false);
                isEscapeExecuted = true;
                return;
            }
        }

        UIPanel _panel1 = PanelManager.GetPanel("Popup_CostumeList");
        if (_panel1 != null)
        {
            Popup_CostumeList costumeListPopup = _panel1.GetComponent<Popup_CostumeList>();
            if (costumeListPopup != null && costumeListPopup.gameObject.activeSelf == true)
            {
                costumeListPopup.OnClick_Close();
                isEscapeExecuted = true;
                return;
            }
        }

        // Every branch that handles the key returns early, so the flag is still false whenever
        // this point is reached.
        if (isEscapeExecuted == false)
        {
            LoadBeforeScene();
        }
    }

    #endregion ShopGlobal


    #region ProfileInfo

    /// <summary>
    /// Here the final step goes through Panel_ProfileInfo.OnBtn_Back on Info_Main instead of
    /// LoadBeforeScene, and nothing happens if Info_Main or that component is missing.
    /// </summary>
    void OnBackKey_ProfileInfo()
    {
        List<string> panelNameList = new List<string>();
        bool isEscapeExecuted = false;
        
        panelNameList.Add("Panel_TotalHelp");
        panelNameList.Add("Popup_CostumeInfo");       
        panelNameList.Add("Popup_RecordHelp");
        panelNameList.Add("Popup_ViewRanking");

        for (int i = 0; i < panelNameList.Count; ++i)
        {
            var panelName = panelNameList[i];
            UIPanel _panel = PanelManager.GetPanel(panelName);
            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
                PanelManager.ShowPanel(panelName, false);
                isEscapeExecuted = true;
                return;
            }
        }
        
        if (isEscapeExecuted == false)
        {
            UIPanel _panel1 = PanelManager.GetPanel("Info_Main");
            if (_panel1 != null)
            {
                Panel_ProfileInfo profileInfoPanel = _panel1.GetComponent<Panel_ProfileInfo>();
                if (profileInfoPanel != null)
                {                    
                    profileInfoPanel.OnBtn_Back();
                }
            }
        }
    }

    #endregion ProfileInfo

    #region PvpMainGlobal

    void OnBackKey_PvpMainGlobal()
    {

        // While the match popup is open, the key is ignored entirely.
        UIPanel _FPpopup = PanelManager.GetPanel("Popup_PVPMatch");
        if (_FPpopup != null && _FPpopup.gameObject.activeSelf == true)
        {
            return;
        }

        List<string> panelNameList = new List<string>();
        bool isEscapeExecuted = false;
        
        panelNameList.Add("Panel_EventList");
        panelNameList.Add("CashShopPopup");
        panelNameList.Add("InGame_Scoreboard3");
        panelNameList.Add("InGame_Scoreboard9");
        panelNameList.Add("Panel_TotalHelp");
        panelNameList.Add("Popup_ViewRanking");
        panelNameList.Add("Popup_ViewResult");

        panelNameList.Add("Popup_ViewMission");
        panelNameList.Add("Popup_PvpReward");
        panelNameList.Add("Panel_PVPRanking");
        panelNameList.Add("Popup_ThemeChange");
        
        panelNameList.Add("Popup_FriendInvite");         
        panelNameList.Add("Popup_MatchCount");
		panelNameList.Add("Popup_PlayGame");
		
		panelNameList.Add("Popup_WinStreak");
        panelNameList.Add("Popup_WinningRanking");

        // During a friendly match with challengers, the key is ignored before any panel is
        // checked.
        if (PVP_FriendlyMatch.instance != null && PVP_FriendlyMatch.instance.GetMatchState() == eFriendlyMatchState.WithChallengers)
            return;

        for (int i = 0; i < panelNameList.Count; ++i)
        {
            var panelName = panelNameList[i];
            UIPanel _panel = PanelManager.GetPanel(panelName);
            if (_panel != null && _panel.gameObject.activeSelf)
            {
                // Popup_FriendInvite
                if (_panel.gameObject.GetComponent<PopupTweenAnimation>() != null)
                    _panel.gameObject.GetComponent<PopupTweenAnimation>().TweenHide();
                else
                    PanelManager.ShowPanel(panelName, false);

                isEscapeExecuted = true;
                return;
                
            }
        }

        UIPanel _panelCash = PanelManager.GetPanel("CashShopPopup");
        if (_panelCash != null && _panelCash.gameObject.activeSelf == true)
        {
            PanelManager.ShowPanel("CashShopPopup", false);
            return;
        }

        UIPanel _panel2 = PanelManager.GetPanel("Popup_CardPackResult");
        if (_panel2 != null && _panel2.gameObject.activeSelf == true)
        {
            Popup_CardPackResult cardView = _panel2.GetComponent<Popup_CardPackResult>();

            // The card-pack result closes only once every card is open; before that the key is
            // taken with no effect.
            if (cardView.isAllOpen())
            {
                cardView.Close();
            }
            return;
        }

        

        UIPanel _panel3 = PanelManager.GetPanel("PVP_FriendlyMatch");
        // While the friendly-match panel is open, the key closes the theme popup, else uses the
        // PVP main back button, else (with friends in the room) asks before leaving the room. It
        // always returns, so it never leads to LoadBeforeScene.
        if (_panel3 != null && _panel3.gameObject.activeSelf == true)
        {
            _panel3 = PanelManager.GetPanel("Popup_ThemeChange");
            if(_panel3 != null && _panel3.gameObject.activeSelf)
            {
                _panel3.gameObject.SetActive(false);
            }
            else if (PVP_MainGlobal.instance != null)
            {
                PVP_MainGlobal.instance.OnClick_Back();
            }
            else if(PVP_FriendlyMatch.instance != null && PVP_FriendlyMatch.instance.GetMatchState() == eFriendlyMatchState.WithFriends)
            {
                PopupManager.ViewPopup2(Localization.Get("POPUP2_43"), delegate{     
                        PVPConnector.Instance.SendLeaveRoom();                
                    }, null,PopupColorType.Yellow);                
            }
            return;
        }        

        if (isEscapeExecuted == false)
        {
            LoadBeforeScene();
        }
    }

    #endregion PvpMainGlobal

    #region GameChoice

    /// <summary>
    /// Closes the first open listed panel, then checks the reward detail, theme, classic mode and
    /// resource download popups, each through its own close method, before going back a scene.
    /// </summary>
    void OnBackKey_GameChoice()
    {
        List<string> panelNameList = new List<string>();
        bool isEscapeExecuted = false;
        UIPanel _panel1 = null;

        panelNameList.Add("CashShopPopup");
        panelNameList.Add("Panel_MailBox");
        panelNameList.Add("Popup_ShopNew");        
        panelNameList.Add("Panel_ChallengeMode");
        panelNameList.Add("Panel_ChallengeModeLevel");
        panelNameList.Add("Popup_GetLicense");
        panelNameList.Add("Popup_License");
		panelNameList.Add("Popup_ClubSkinSkillUpgrade");
		panelNameList.Add("Popup_ClubSkinSkillInfo");
		panelNameList.Add("Panel_ClubSkinChange");
		panelNameList.Add("Panel_TotalHelp");

        for (int i = 0; i < panelNameList.Count; ++i)
        {
            var panelName = panelNameList[i];
            _panel1 = PanelManager.GetPanel(panelName);
            if (_panel1 != null && _panel1.gameObject.activeSelf == true)
            {
                PanelManager.ShowPanel(panelName, false);
                isEscapeExecuted = true;
                return;
            }
        }

        _panel1 = null;
        _panel1 = PanelManager.GetPanel("Popup_RewardDetail");
        if( _panel1 != null && _panel1.gameObject.activeSelf == true )
        {
            Popup_RewardDetail _panel = _panel1.GetComponent<Popup_RewardDetail>();

            if( _panel!=null && _panel.gameObject.activeSelf == true)
            {
                _panel.OnBtn_Ok();
                return;
            }
        }

        _panel1 = null;
        _panel1 = PanelManager.GetPanel("Panel_ThemePopup");
        if (_panel1 != null && _panel1.gameObject.activeSelf == true)
        {
            Panel_ThemePopup _panel = _panel1.GetComponent<Panel_ThemePopup>();

            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
                _panel.OnBtn_Close();
                return;
            }
        }

        _panel1 = null;
        _panel1 = PanelManager.GetPanel("Panel_ClassicMode");
        if (_panel1 != null && _panel1.gameObject.activeSelf == true)
        {
            Panel_SelectStep _panel = _panel1.GetComponent<Panel_SelectStep>();

            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
                _panel.OnBtn_Close();
                return;
            }
        }

        _panel1 = null;
        _panel1 = PanelManager.GetPanel("Panel_ResourceDownload");
        if (_panel1 != null && _panel1.gameObject.activeSelf == true)
        {
            Popup_ResourceDownload _panel = _panel1.GetComponent<Popup_ResourceDownload>();

            if (_panel != null && _panel.gameObject.activeSelf == true)
            {
				// If maps remain to download, the key pauses the map download instead of closing
				// the popup; it closes only when the remaining count is 0 or less.
				bool isMapDownload = _panel.get_remained_map_num() > 0 ;
				
				if(isMapDownload)
				{
					_panel.Download_Map_Pause();
				}
				else
				{
					_panel.OnBtn_Close();
				}
				
				return;				
            }
        }



        _panel1 = null;
        if (isEscapeExecuted == false)
        {
            LoadBeforeScene();
        }
    }

    #endregion GameChoice

    /// <summary>
    /// Reads the top of the history without removing it; returns null when the stack is empty.
    /// </summary>
    public string GetLatestStackPushedLevel()
    {
        if (m_SceneManage.Count == 0)
            return null;

        string strLevel = m_SceneManage.Peek();
        return strLevel;
    }

    /// <summary>
    /// The current scene is pushed before LoadLevel runs, so it is pushed even when LoadLevel
    /// returns early because the target is already loaded.
    /// </summary>
    public void LoadLevelAndPushStack(string strSceneName)
    {
        m_SceneManage.Push(Application.loadedLevelName);
        LoadLevel(strSceneName);
    }

    /// <summary>
    /// Pops the previous scene, or uses Scene_MainGlobal when the history is empty. The load itself
    /// starts on a later Update, so loadedLevelName below still names the scene being left.
    /// </summary>
    public void LoadBeforeScene(string lastPanelName = "")
    {
        if(m_SceneManage.Count> 0)
        {
            LoadLevel(m_SceneManage.Pop());
        }
        else
        {
            LoadLevel("Scene_MainGlobal");
        }

        m_strLastPanel = lastPanelName;
		if (PVPConnector.Instance.m_RoomCreate)
		{
            m_bCoercionMoves = true;
            var strCurrentSceneName = Application.loadedLevelName;
            if (strCurrentSceneName.Equals("Scene_PVPMainGlobal") == false)
            {
                // Leaving from anywhere other than the PVP main scene while a room exists sends a
                // leave-room request.
                PVPConnector.Instance.SendLeaveRoom();
            }
		}
	}

    /// <summary>
    /// After clearing, the next LoadBeforeScene goes to Scene_MainGlobal.
    /// </summary>
    public void PopAllScene()
    {
        m_SceneManage.Clear();
    }

    /// <summary>
    /// Runs a full garbage collection, releases inactive UI draw calls and unloads assets that
    /// nothing references. LoadNextLevelAsync calls it after the empty scene loads and again after
    /// the destination loads.
    /// </summary>
    void cleanUnusedResources()
    {
        System.GC.Collect();
        UIDrawCall.ReleaseInactive();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Sets m_bLoadingCheck for the whole transition, which blocks Escape and further coroutines.
    /// It shows the loading panel, waits 0.5 seconds of scaled time, then loads Scene_Empty and the
    /// destination in turn.
    /// </summary>
    IEnumerator LoadNextLevelAsync()
    {
        m_floadTimeCheck = 0.0f;

        m_bLoadingCheck = true;
        m_bBegin = false;

        LoadingPanelManager.Show();

        yield return new WaitForSeconds(0.5f);

        if (m_bCoercionLoginMove == true)
		{
            m_bCoercionLoginMove = false;

        }

        PanelManager.OnSceneChanging();

        // Loading the empty scene first leaves the old scene's assets unreferenced, so the
        // following cleanup can unload them before the destination loads.
        AsyncOperation emptySceneAsync = Application.LoadLevelAsync("Scene_Empty");

        while (!emptySceneAsync.isDone)
        {
            // Breaking out only stops waiting; the async load itself is not cancelled. For
            // example, if the empty scene takes 30 seconds, the destination wait gives up after 70
            // more.
            m_floadTimeCheck += Time.deltaTime;
            if (m_floadTimeCheck >= 100.0f)
            {
                break;
            }

            yield return 0;
        }

        cleanUnusedResources();

        // The destination is read from the field at this point, so a value written during the
        // first load is the one loaded.
        AsyncOperation async = Application.LoadLevelAsync(m_strDestLevel);

        while (!async.isDone)
        {
            m_floadTimeCheck += Time.deltaTime;
            if (m_floadTimeCheck >= 100.0f)
            {
                break;
            }

            yield return 0;
        }

        // Clearing the destination and the loading flag re-enables Escape handling and lets new
        // load requests start.
        m_strDestLevel = null;
        LoadingPanelManager.Hide();
        cleanUnusedResources();

        m_bLoadingCheck = false;

        // The same room check as LoadBeforeScene, now made against the newly loaded scene's name.
        if (PVPConnector.Instance != null && PVPConnector.Instance.m_RoomCreate)
        {
            m_bCoercionMoves = true;
            var strCurrentSceneName = Application.loadedLevelName;
            if (strCurrentSceneName.Equals("Scene_PVPMainGlobal") == false)
            {
                PVPConnector.Instance.SendLeaveRoom();
            }
        }

    }
    

    void SendFriendInfoList()
    {
        // Builds the request with PacketManager's settings; FriendInfoListResponseFunc receives
        // the reply.
        string json = LitJson.JsonMapper.ToPacketJson(new JALMETEC_PACKET.CS_GetFriendInfoList(), PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/GetFriendInfoList.aspx", json, FriendInfoListResponseFunc);
    }

    // 친구목록 서버에서 갱신받음.
    IEnumerator FriendInfoListResponseFunc(WWW www)
    {
        // The response coroutine waits here until the web request has finished.
        yield return www;

        if (www.error == null)
        {
            // The parsed packet is stored even when its error code is not SUCCESS; a failing code
            // is also reported.
            JALMETEC_PACKET.SC_GetFriendInfoList responseFriendInfoListPacket = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_GetFriendInfoList>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            CommonDataCenter.m_FriendInfoList = responseFriendInfoListPacket;

            if (responseFriendInfoListPacket.error_info.error_code != Shared.eErrorCode.SUCCESS)
            {
                PacketManager.Instance.SendErrorReport(responseFriendInfoListPacket.error_info);
            }

            Time_Handler.Instance.Init_FrndListtime();//로딩이 다 끝나면 최초 타이머 초기화
        }

        // Raised whether the request succeeded or failed, so the pending scene load always starts
        // once the response arrives.
        m_bBegin = true;
    }

    /// <summary>
    /// Resets the session before loading the login scene. PacketManager's coroutines are stopped,
    /// client data is cleared, BGM stops, PVP and chat are marked unavailable, and both connectors
    /// are disconnected before being reset. LoadLevel allows reloading Scene_Login even when it is
    /// already loaded.
    /// </summary>
    public void GoToLoginScene()
	{
        LoadingPanelManager.Initialize();

        m_bCoercionLoginMove = true;
        PacketManager.Instance.StopAllCoroutines();

        Tutorial_Manager.Instance.is_tutorial = false;

        AppManager.Instance.Reset();
        CommonDataCenter.Clear();
        CharacterManager.Clear();

		SoundManager.StopBGMLobby();

        GameServerInfo.serverInfo.pvpAvailable = false;
        GameServerInfo.serverInfo.chatAvailable = false;

        PVPConnector.Instance.Disconnect();
        ChatConnector.Instance.Disconnect();

        PVPConnector.Instance.Reset();
        ChatConnector.Instance.Reset();

        LoadLevel("Scene_Login");
	}

	/// <summary>
	/// Status 2 always shows the blocking popup, and status 1 shows it unless the player ID is in
	/// the whitelist. Any other value shows nothing. The popup's button calls GoToLoginScene.
	/// </summary>
	private void Callback_ServerCheck(int serverStatus)
	{
		

        bool bChecked = true;

		string strPlayerId = NMSession.GetInstance().GetPlayerID();



		switch(serverStatus)
		{
		case 2:
			bChecked = false;
			break;

		case 1:
			bChecked = false;

			
			
			// List.Find returns null when no entry matches. For example, with status 1 and the
			// player ID in the whitelist, Find returns that ID, bChecked becomes true and no popup
			// opens.
			if (string.IsNullOrEmpty(
				GameServerInfo.serverInfo.whitelist.Find(x =>
				{
					return x == strPlayerId;
				})) == false)
			{
				bChecked = true;
			}
			break;
		}

        // 서버 점검 Check
        if (bChecked == false)
        {
            PopupManager.ViewPopup1(Localization.Get("SERVER_DOWN_MESSAGE_KEY"), GoToLoginScene, PopupColorType.Blue, true);
        }
    }
}
