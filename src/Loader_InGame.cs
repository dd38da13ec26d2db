/*
 * Builds the in-game UI when the scene's loader wakes. Awake runs the base Loader setup first,
 * then creates each UI prefab as a named panel through PanelManager and mostly hides it straight
 * away, so later code can show it by name. A few panels get extra setup before hiding, and the
 * mission view panel is shown instead. The method ends by showing a loading tip, handing the
 * global UI component to GameManager and starting it in the INIT state, so every panel exists
 * before the game is initialized.
 */
using UnityEngine;

/// <summary>
/// Holds the prefab references as public fields, which Awake turns into live panels; any field left
/// unassigned only matters to the branch that uses it.
/// </summary>
public class Loader_InGame : Loader
{
    /// <summary>
    /// Scene object that receives the global UI component and is initialized at the end of Awake.
    /// </summary>
    public GameManager GameManager;
    public GameObject pfItemAlarmPanel;
    public GameObject pfItemPopupPanel;
    public GameObject pfGiftConfirmPopupPanel;
    public GameObject pfBlackPanel;
    public GameObject pfScoreBoard3Panel;
    public GameObject pfScoreBoard9Panel;
    public GameObject pfScoreBoardHelpPanel;
    public GameObject pfStageResult;
    public GameObject pfPVPResult;
    public GameObject pfChallengeResult;
    public GameObject pfPVPRewardPanel;
    public GameObject pfPVPOrderDraw;
    public GameObject pfChallengeBetting;

    public GameObject pfInGameUIGlobalPanel;

    public GameObject pfPopup_Item;
    public GameObject pfPopup_MissionInfo;
    public GameObject pfPopup_ChallengeMissionInfo;
    public GameObject pfPopup_Loading;
    public GameObject pfPopup_Equip;
    public GameObject pfPopupViewMission;
    public GameObject pfPopupExitGameGlobal;
	public GameObject pfPopupAdvice;
	public GameObject pfPopupWind;
    public GameObject pfPopup_PVPProgress;
	public GameObject pfPopup_Feedback;
    public GameObject pfPopup_Cheat;
    public GameObject pfPopup_EventReward;

    /// <summary>
    /// Typed as UIPanel rather than GameObject, because it is passed to PanelManager.SetPanel
    /// instead of CreatePanel.
    /// </summary>
    public UIPanel pfPanel_LoadingBackground;
    public GameObject pfPanel_EditMiniMap;
    public GameObject pfPanel_EventNoti;

    /// <summary>
    /// Hides the base Awake with new, so the base version has to be called explicitly.
    /// </summary>
    private new void Awake()
    {
        // Runs the Loader base setup before any panel is created.
        base.Awake();

        // Not hidden, unlike the panels below; its InGameUIGlobal component is handed to
        // GameManager at the end.
        UIPanel globalpanel = PanelManager.CreatePanel(pfInGameUIGlobalPanel, "InGame_InGameUIGlobal", false, eCameraType.UI);

        // The string given to CreatePanel is the panel's name for later lookups, as
        // ShowPanel("Popup_ViewMission") below shows. When CreatePanel returns null, the hide step
        // is skipped and the rest of the panels are still created.
        UIPanel itemAlarmPanel = PanelManager.CreatePanel(pfItemAlarmPanel, "InGame_ItemAlarm", false, eCameraType.UI);
        if (itemAlarmPanel != null)
        {
            itemAlarmPanel.gameObject.SetActive(false);
        }

        UIPanel GiftConfirmPopupPanel = PanelManager.CreatePanel(pfGiftConfirmPopupPanel, "InGame_GiftConfirmPopup", false, eCameraType.UI);
        if (GiftConfirmPopupPanel != null)
        {
            GiftConfirmPopupPanel.gameObject.SetActive(false);
        }
        UIPanel blackpanel = PanelManager.CreatePanel(pfBlackPanel, "InGame_Black", false, eCameraType.UI);
        if (blackpanel != null)
        {
            blackpanel.gameObject.SetActive(false);
        }
        UIPanel scoreboard3panel = PanelManager.CreatePanel(pfScoreBoard3Panel, "InGame_Scoreboard3", false, eCameraType.UI);
        if (scoreboard3panel != null)
        {
            scoreboard3panel.gameObject.SetActive(false);
        }
        UIPanel scoreboard9panel = PanelManager.CreatePanel(pfScoreBoard9Panel, "InGame_Scoreboard9", false, eCameraType.UI);
        if (scoreboard9panel != null)
        {
            scoreboard9panel.gameObject.SetActive(false);
        }
        UIPanel scoreboardhelppanel = PanelManager.CreatePanel(pfScoreBoardHelpPanel, "InGame_Scoreboard_Help", false, eCameraType.UI);
        if (scoreboardhelppanel != null)
        {
            scoreboardhelppanel.gameObject.SetActive(false);
        }

        UIPanel pvpresult = PanelManager.CreatePanel(pfPVPResult, "InGameUI_PVPResult", false, eCameraType.UI);
        if (pvpresult != null)
        {
            pvpresult.gameObject.SetActive(false);
        }

        UIPanel stageresult = PanelManager.CreatePanel(pfStageResult, "InGameUI_StageResult", false, eCameraType.UI);
        if (stageresult != null)
        {
            stageresult.gameObject.SetActive(false);
        }
        UIPanel pvprewardpanel = PanelManager.CreatePanel(pfPVPRewardPanel, "Popup_PvpReward", false, eCameraType.UI);
        if (pvprewardpanel != null)
        {
            pvprewardpanel.gameObject.SetActive(false);
        }

        UIPanel challengeresult = PanelManager.CreatePanel(pfChallengeResult, "Popup_ChallengeResult", false, eCameraType.UI);
        if (challengeresult != null)
        {
            challengeresult.gameObject.SetActive(false);
        }


        UIPanel pvpdprderdrawpanel = PanelManager.CreatePanel(pfPVPOrderDraw, "InGameUI_PVPOrderDraw", false, eCameraType.UI);
        if (pvpdprderdrawpanel != null)
        {
            pvpdprderdrawpanel.gameObject.SetActive(false);
        }

        UIPanel challengebettingpanel = PanelManager.CreatePanel(pfChallengeBetting, "Panel_ChallengeBetting", false, eCameraType.UI);
        if (challengebettingpanel != null)
        {
            challengebettingpanel.gameObject.SetActive(false);
        }

        UIPanel itempopup = PanelManager.CreatePanel(pfPopup_Item, "Popup_Item", false, eCameraType.UI);
        if (itempopup != null)
        {
            itempopup.gameObject.SetActive(false);
        }
        UIPanel Popup_MissionInfo = PanelManager.CreatePanel(pfPopup_MissionInfo, "Popup_MissionInfo", false, eCameraType.UI);
        if (Popup_MissionInfo != null)
        {
            // The GetComponent result is used without a null check, and InitPopup runs while the
            // panel is still active, before it is deactivated.
            InGameUI_Popup_MissionInfo missionInfo = Popup_MissionInfo.GetComponent<InGameUI_Popup_MissionInfo>();
            missionInfo.InitPopup();
            Popup_MissionInfo.gameObject.SetActive(false);
        }

        UIPanel Popup_ChallengeMissionInfo = PanelManager.CreatePanel(pfPopup_ChallengeMissionInfo, "Popup_ChallengeMissionInfo", false, eCameraType.UI);
        if (Popup_ChallengeMissionInfo != null)
        {
            Panel_ChallengeMissionInfo missionInfo = Popup_ChallengeMissionInfo.GetComponent<Panel_ChallengeMissionInfo>();
            missionInfo.InitPopup();
            // Hidden through the component's own Hide method rather than by deactivating the
            // GameObject.
            missionInfo.Hide();            
        }

        UIPanel Popup_Loading = PanelManager.CreatePanel(pfPopup_Loading, "Popup_Loading", false, eCameraType.UI);
        if (Popup_Loading != null)
        {
            InGame_Popup_Loading check = Popup_Loading.GetComponent<InGame_Popup_Loading>();
            // The panel is deactivated only if it carries InGame_Popup_Loading; otherwise it keeps
            // whatever active state CreatePanel gave it.
            if (check != null)
            {
                Popup_Loading.gameObject.SetActive(false);
            }
        }
        UIPanel Popup_Equip = PanelManager.CreatePanel(pfPopup_Equip, "Popup_Equip", false, eCameraType.UI);
        if (Popup_Equip != null)
        {
            InGame_Popup_Equip check = Popup_Equip.GetComponent<InGame_Popup_Equip>();
            // Same rule as the loading popup: the panel is hidden only when the InGame_Popup_Equip
            // component is found.
            if (check != null)
            {
                Popup_Equip.gameObject.SetActive(false);
            }
        }
        UIPanel Popup_ViewMission = PanelManager.CreatePanel(pfPopupViewMission, "Popup_ViewMission", false, eCameraType.UI);
        if (Popup_ViewMission != null)
        {
            // Unlike its neighbours, this panel is shown right after creation, looked up by the
            // same name it was registered under.
            PanelManager.ShowPanel("Popup_ViewMission");
        }
		UIPanel Popup_Advice = PanelManager.CreatePanel(pfPopupAdvice, "InGame_Popup_Advice", false, eCameraType.UI);
		if ( Popup_Advice != null )
		{
			Popup_Advice.gameObject.SetActive(false);
		}
		UIPanel Popup_Wind = PanelManager.CreatePanel(pfPopupWind, "InGame_Popup_Wind", false, eCameraType.UI);
		if ( Popup_Wind != null )
		{
			Popup_Wind.gameObject.SetActive(false);
		}

        UIPanel Popup_pvpProgress = PanelManager.CreatePanel(pfPopup_PVPProgress, "InGame_PVPProgress", false, eCameraType.UI);
        if (Popup_pvpProgress != null)
        {
            Popup_pvpProgress.gameObject.SetActive(false);
        }
		UIPanel Popup_Feedback = PanelManager.CreatePanel(pfPopup_Feedback, "InGame_Feedback", false, eCameraType.UI);
		if ( Popup_Feedback != null ) 
		{
			Popup_Feedback.gameObject.SetActive(false);
		}
        UIPanel Popup_Cheat = PanelManager.CreatePanel(pfPopup_Cheat, "CheatWorld", false, eCameraType.UI);
        if ( Popup_Cheat != null)
        {
            Popup_Cheat.gameObject.SetActive(false);
        }

        UIPanel eventRewardpanel = PanelManager.CreatePanel(pfPopup_EventReward, "Popup_EventReward", false, eCameraType.UI);
        if ( eventRewardpanel != null)
        {
            eventRewardpanel.gameObject.SetActive(false);
        }

        UIPanel eventNotipanel = PanelManager.CreatePanel(pfPanel_EventNoti, "Panel_EventNoti", false, eCameraType.UI);
        if ( eventNotipanel != null)
        {
            eventNotipanel.gameObject.SetActive(false);
        }

        // This is the only CreatePanel call in this method that passes true as the third argument;
        // the panel is still hidden afterwards.
        UIPanel Popup_ExitGameGlobal = PanelManager.CreatePanel(pfPopupExitGameGlobal, "InGame_Popup_ExitGame", true, eCameraType.UI);
        if (Popup_ExitGameGlobal != null)
        {
            Popup_ExitGameGlobal.gameObject.SetActive(false);
        }

        // The loading background is optional; with no prefab assigned, the registration is
        // skipped.
        if (pfPanel_LoadingBackground != null)
        {
            // Registers an existing UIPanel under a name through SetPanel instead of instantiating
            // it with CreatePanel.
            PanelManager.SetPanel(pfPanel_LoadingBackground, "Panel_LoadingBackground");       
        }

        // Called after all panels are created, so the tip is requested once the UI setup is
        // complete.
        LoadingPanelManager.ShowLoadingTip();



        // Depends on the global panel having been created, because its result is not null-checked.
        // It is assigned before Initialize, so InGameUI is already set when initialization runs.
        GameManager.InGameUI = globalpanel.GetComponent<InGameUIGlobal>();
        // Starts the game in the INIT state; it is the last step of Awake, so every panel above
        // exists by then.
        GameManager.Initialize(InGameState.INIT, false);
    }


}
