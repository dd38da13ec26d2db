/*
 * Builds the panels for the PVP main screen when the loader wakes. After the base setup, each
 * assigned prefab becomes a panel registered under a fixed name. Every such panel except the main
 * one is hidden as soon as it is created. Unassigned prefabs are skipped without error, and the
 * cash shop popup is loaded last.
 */
using Shared;
using UnityEngine;

public class Loader_PVPMainGlobal : Loader
{
	/// <summary>
	/// The name paired with each prefab in Awake is the key that ShowPanel calls use, as the hide
	/// calls there show.
	/// </summary>
	public GameObject pfPvpMain;
    public GameObject pfPvpFriendly;
    public GameObject pfPvpFriendlyMatch;
    public GameObject pfPopupPVPReward;
    public GameObject pfPopupViewRanking;
    public GameObject pfpopupViewResult;
    public GameObject pfPopupViewMission;
    public GameObject pfScoreBoard3Panel;
    public GameObject pfScoreBoard9Panel;
    public GameObject pfScoreBoardHelpPanel;

    public GameObject pfPVPRanking;

    public GameObject pfPopupMatch;

    public GameObject pfPopupThemeChange;
    public GameObject pfPopupUpdateNotice;
    public GameObject pfPopupFriendInvite;
    
    public GameObject pfPopupMatchCount;

    public GameObject pfPopupPlayGame;

    public GameObject pfPopupWinStreak;

    public GameObject pfPopupWinningRanking;

    public GameObject pfPanel_EventNoti;

    public GameObject pfPopupTGList;
    public GameObject pfPopupTGInfo;
    public GameObject pfPopupTGDetail;
    public GameObject pfPopupTGRankingInfo;
    public GameObject pfPopupTGRewardInfo;
    public GameObject pfPopupTGHelp;

    /// <summary>
    /// Calls the base Awake first so its setup is done before any panel is created.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if( pfPvpMain != null )
        {
			// The main panel is the only panel here that is not passed to ShowPanel with false.
			PanelManager.CreatePanel( pfPvpMain, "PVP_MainGlobal", false, eCameraType.UI );
        }

        if (pfPvpFriendlyMatch != null)
        {
            // Every hidden panel follows the same pair: CreatePanel registers it under a name,
            // then ShowPanel with that name and false hides it until it is needed.
            PanelManager.CreatePanel(pfPvpFriendlyMatch, "PVP_FriendlyMatch", false, eCameraType.UI);
            PanelManager.ShowPanel("PVP_FriendlyMatch", false);
        }

        if (pfPopupViewRanking != null)
        {
            PanelManager.CreatePanel(pfPopupViewRanking, "Popup_ViewRanking", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_ViewRanking", false);
        }

        if (pfpopupViewResult != null)
        {
            PanelManager.CreatePanel(pfpopupViewResult, "Popup_ViewResult", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_ViewResult", false);
        }

        if (pfPopupViewMission != null)
        {
            PanelManager.CreatePanel(pfPopupViewMission, "Popup_ViewMission", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_ViewMission", false);
        }

        if (pfPopupPVPReward != null)
        {
            PanelManager.CreatePanel(pfPopupPVPReward, "Popup_PvpReward", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_PvpReward", false);
        }

        // The three scoreboard panels are prepared hidden alongside the lobby popups.
        if (pfScoreBoard3Panel != null)
        {
            PanelManager.CreatePanel( pfScoreBoard3Panel, "InGame_Scoreboard3", false, eCameraType.UI );
            PanelManager.ShowPanel( "InGame_Scoreboard3", false );
        }

        if (pfScoreBoard9Panel != null)
        {
            PanelManager.CreatePanel( pfScoreBoard9Panel, "InGame_Scoreboard9", false, eCameraType.UI );
            PanelManager.ShowPanel( "InGame_Scoreboard9", false );
        }

        if (pfScoreBoardHelpPanel != null)
        {
			PanelManager.CreatePanel( pfScoreBoardHelpPanel, "InGame_Scoreboard_Help", false, eCameraType.UI );
			PanelManager.ShowPanel( "InGame_Scoreboard_Help", false );
        }

        if (pfPVPRanking != null)
        {
			PanelManager.CreatePanel( pfPVPRanking, "Panel_PVPRanking", false, eCameraType.UI );
			PanelManager.ShowPanel( "Panel_PVPRanking", false );
        }

        // The match popup is created hidden like the others, under the name Popup_PVPMatch.
        if (pfPopupMatch != null)
        {
			PanelManager.CreatePanel( pfPopupMatch, "Popup_PVPMatch", false, eCameraType.UI );
			PanelManager.ShowPanel( "Popup_PVPMatch", false );
        }

        if (pfPopupThemeChange != null)
        {
            PanelManager.CreatePanel(pfPopupThemeChange, "Popup_ThemeChange", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_ThemeChange", false);
        }

        if (pfPopupUpdateNotice != null)
        {
            PanelManager.CreatePanel(pfPopupUpdateNotice, "Popup_UpdateNotice", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_UpdateNotice", false);
        }

        // The friend invite popup is registered as Popup_FriendInvite and starts hidden.
        if (pfPopupFriendInvite != null)
        {
            PanelManager.CreatePanel(pfPopupFriendInvite, "Popup_FriendInvite", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_FriendInvite", false);
        }

        if (pfPopupMatchCount != null)
        {
            PanelManager.CreatePanel(pfPopupMatchCount, "Popup_MatchCount", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_MatchCount", false);
        }

        if (pfPopupPlayGame != null)
        {
            PanelManager.CreatePanel(pfPopupPlayGame, "Popup_PlayGame", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_PlayGame", false);
        }

        if (pfPopupWinStreak != null)
        {
            PanelManager.CreatePanel(pfPopupWinStreak, "Popup_WinStreak", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_WinStreak", false);
        }

        if (pfPopupWinningRanking != null)
        {
            PanelManager.CreatePanel(pfPopupWinningRanking, "Popup_WinningRanking", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_WinningRanking", false);
        }

        if (pfPanel_EventNoti != null)
        {
            // Panel_EventNoti differs from the rest: it is passed true and uses the POPUP camera
            // instead of the UI camera.
            PanelManager.CreatePanel(pfPanel_EventNoti, "Panel_EventNoti", true, eCameraType.POPUP);
            PanelManager.ShowPanel("Panel_EventNoti", false);
        }

        // The six pfPopupTG prefabs become the Popup_PVPTourGame panels, all of them hidden.
        if (pfPopupTGList != null)
        {
            PanelManager.CreatePanel(pfPopupTGList, "Popup_PVPTourGameList", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_PVPTourGameList", false);
        }

        if (pfPopupTGInfo != null)
        {
            PanelManager.CreatePanel(pfPopupTGInfo, "Popup_PVPTourGameInfo", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_PVPTourGameInfo", false);
        }

        if (pfPopupTGDetail != null)
        {
            PanelManager.CreatePanel(pfPopupTGDetail, "Popup_PVPTourGameDetail", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_PVPTourGameDetail", false);
        }

        if (pfPopupTGRankingInfo != null)
        {
            PanelManager.CreatePanel(pfPopupTGRankingInfo, "Popup_PVPTourGameRankingInfo", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_PVPTourGameRankingInfo", false);
        }

        if (pfPopupTGRewardInfo != null)
        {
            PanelManager.CreatePanel(pfPopupTGRewardInfo, "Popup_PVPTourGameRewardInfo", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_PVPTourGameRewardInfo", false);
        }

        if (pfPopupTGHelp != null)
        {
            PanelManager.CreatePanel(pfPopupTGHelp, "Popup_PVPTourGameHelp", false, eCameraType.UI);
            PanelManager.ShowPanel("Popup_PVPTourGameHelp", false);
        }

        // Runs after every panel above exists; LoadCashShopPopup is inherited from Loader.
        LoadCashShopPopup();

    }
}
