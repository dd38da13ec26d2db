/*
 * Runs the slide-out in-game menu: Awake picks the buttons and mission strip to show for the
 * current game mode, and each button handler plays a click sound and then opens a panel that
 * PanelManager finds by name. During a tutorial most handlers stop at an info popup and open
 * nothing. isPopupActive and ClosePopup scan the same fixed list of panel names in the same order,
 * so whichever panel one reports as open is the one the other acts on. Check_Mission asks the
 * mission popup for progress and uses the answer to show or hide the mission effect object.
 */
using UnityEngine;
using Shared;

public class InGameUI_Menu : Animation_InGamePopup {

	public GameObject Btn_Mission;
	public GameObject Btn_Ranking;
    public GameObject Btn_Help;

    public InGameUI_MissionInfo MissionInfo;
    public GameObject Mission_Ef;

    /// <summary>
    /// Cached result of the mission popup's SetMissionProgress; it drives whether Mission_Ef is
    /// shown.
    /// </summary>
    bool is_all_complete = false;

    /// <summary>
    /// The mission button and mission strip are shown only in STAGE mode and the ranking button
    /// only in PVP mode, so any other mode hides all three.
    /// </summary>
    void Awake()
	{
        Set_Position(true);
		Btn_Mission.SetActive(CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE);
		Btn_Ranking.SetActive(CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP);
		MissionInfo.gameObject.SetActive (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE);
	}

    public void HelpActive(bool isActive)
    {
        Btn_Help.SetActive(isActive);
    }

    /// <summary>
    /// If the panel or its component can't be found, the value from the previous call stays in use,
    /// which starts out false and so shows the effect.
    /// </summary>
    public void Check_Mission()
    {

        UIPanel panel = PanelManager.GetPanel("Popup_MissionInfo");
        if (panel != null)
        {
            InGameUI_Popup_MissionInfo _pop = panel.GetComponent<InGameUI_Popup_MissionInfo>();

            if (_pop != null)
            {
               // True means every mission is complete; the effect below is then hidden.
               is_all_complete = _pop.SetMissionProgress();
            }
        }



        // The effect is visible only while some mission is still open.
        Mission_Ef.gameObject.SetActive(!is_all_complete);
    }

	#region OnBtn
	public void OnBtn_Mission()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        

        // The same tutorial guard opens most handlers here: an info popup is shown and the method
        // returns before opening any panel.
        if (Tutorial_Manager.Instance.is_tutorial)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue);
            return;
        }

		// PVP opens the mission view panel directly, while stage mode goes on to choose between
		// the challenge popup and the normal mission popup.
		if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP) {
			PanelManager.ShowPanel("Popup_ViewMission",true);
			MissionInfo.gameObject.SetActive (false);
		} else {
			if (CommonDataCenter.m_GlobalStageModeData.isChallengeMode) {
				UIPanel panel = PanelManager.GetPanel ("Popup_ChallengeMissionInfo");
				if (panel != null) {
					Panel_ChallengeMissionInfo _pop = panel.GetComponent<Panel_ChallengeMissionInfo> ();

					if (_pop != null) {
						// InitPopup runs before Show, so the popup's contents are rebuilt each
						// time it is opened.
						_pop.InitPopup ();
						_pop.Show ();
					}
				}
			} else {
				UIPanel panel = PanelManager.GetPanel ("Popup_MissionInfo");
				if (panel != null) {
					InGameUI_Popup_MissionInfo _pop = panel.GetComponent<InGameUI_Popup_MissionInfo> ();

					if (_pop != null) {
						_pop.Show ();
					}
				}
				// Once the full popup is open, the small mission strip and the mission effect are
				// both hidden.
				MissionInfo.gameObject.SetActive (false);
                Mission_Ef.gameObject.SetActive(false);
			}
		}
	}

    public void OnBtn_Item()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (Tutorial_Manager.Instance.is_tutorial)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue);
            return;
        }

        UIPanel panel = PanelManager.GetPanel("Popup_Item");
        if (panel != null)
        {
            panel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A true is_force skips the tutorial guard, so this popup can still open during a tutorial.
    /// </summary>
    public void OnBtn_Equitp(bool is_force = false)
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (!is_force && Tutorial_Manager.Instance.is_tutorial)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue);
            return;
        }

        InGame_Popup_Equip _pop = PanelManager.GetPanel("Popup_Equip").GetComponent<InGame_Popup_Equip>();

        if (_pop != null)
        {
            // A second, menu-specific sound plays after the click sound, but only when the equip
            // component is found.
            SoundManager.PlayEffectSound(eEffectSound.SELECT_CLUB_MENU);

            _pop.OnBtn_Open();
        }
    }

    public void OnBtn_Ranking()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (Tutorial_Manager.Instance.is_tutorial)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue);
            return;
        }

        InGame_Popup_PVPProgress _pop = PanelManager.GetPanel("InGame_PVPProgress").GetComponent<InGame_Popup_PVPProgress>();

        if (_pop != null)
        {
            // Passes no data and marks the opening as coming from the ranking button.
            _pop.Activate(null, InGame_Popup_PVPProgress.Popup_Type.Btn_Ranking);
        }
    }

    public void OnBtn_Help()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if (Tutorial_Manager.Instance.is_tutorial)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_196"), null, PopupColorType.Blue);
            return;
        }

        UIPanel panel = PanelManager.GetPanel("InGame_Popup_Advice");

        if (panel != null)
        {
            panel.GetComponent<InGame_Popup_Advice>().Activate();
        }
    }

    /// <summary>
    /// is_going_out selects the hide or show sound; the base class then handles the move through
    /// OnBtn_Move.
    /// </summary>
    public void OnBtn_Open()
    {
        if (is_going_out)
        {
            SoundManager.PlayEffectSound(eEffectSound.HIDE_EXTEND_MENU);
        }
        else
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOW_EXTEND_MENU);
        }

        OnBtn_Move(null);
    }
	#endregion

    #region Game System Button Function

    /// <summary>
    /// Returns true if any of the seven listed panels is active, and false when none are or when
    /// none of them exist.
    /// </summary>
    public bool isPopupActive()
    {
        UIPanel _panelHelp = PanelManager.GetPanel("Panel_TotalHelp");
        if (null != _panelHelp && _panelHelp.gameObject.activeSelf)
        {
            return true;
        }
        UIPanel _panelWindPopup = PanelManager.GetPanel("InGame_Popup_Wind");
        if (null != _panelWindPopup && _panelWindPopup.gameObject.activeSelf)
        {
            return true;
        }
        UIPanel _panelHole19show = PanelManager.GetPanel("InGame_Popup_Advice");
        if (null != _panelHole19show && _panelHole19show.gameObject.activeSelf)
        {
            return true;
        }
        UIPanel _panelPvpProgress = PanelManager.GetPanel("InGame_PVPProgress");
        if (null != _panelPvpProgress && _panelPvpProgress.gameObject.activeSelf)
        {
            return true;
        }
        UIPanel _panelLibraryItem = PanelManager.GetPanel("Popup_Item");
        if (null != _panelLibraryItem && _panelLibraryItem.gameObject.activeSelf)
        {
            return true;
        }
        UIPanel _panelLibraryEquipment = PanelManager.GetPanel("Popup_Equip");
        if (null != _panelLibraryEquipment && _panelLibraryEquipment.gameObject.activeSelf)
        {
            return true;
        }
        UIPanel _panelMissionInfo = PanelManager.GetPanel("Popup_MissionInfo");
        if (null != _panelMissionInfo && _panelMissionInfo.gameObject.activeSelf)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Closes at most one panel per call, the first active one in the same order isPopupActive
    /// uses, and returns true; call it again to close the next one.
    /// </summary>
    public bool ClosePopup()
    {
        UIPanel _panelHelp = PanelManager.GetPanel("Panel_TotalHelp");
        if (null != _panelHelp && _panelHelp.gameObject.activeSelf)
        {
            _panelHelp.gameObject.SetActive(false);
            return true;
        }
        UIPanel _panelWindPopup = PanelManager.GetPanel("InGame_Popup_Wind");
        if (null != _panelWindPopup && _panelWindPopup.gameObject.activeSelf)
        {
            _panelWindPopup.gameObject.SetActive(false);
            return true;
        }
        UIPanel _panelHole19show = PanelManager.GetPanel("InGame_Popup_Advice");
        if (null != _panelHole19show && _panelHole19show.gameObject.activeSelf)
        {
            _panelHole19show.gameObject.SetActive(false);
            return true;
        }
        UIPanel _panelPvpProgress = PanelManager.GetPanel("InGame_PVPProgress");
        // The PVP progress panel is not hidden here; if it is active, its OnBtn_Next is called
        // instead.
        if (null != _panelPvpProgress)
        {
            InGame_Popup_PVPProgress _popupPvpProgress = _panelPvpProgress.GetComponent<InGame_Popup_PVPProgress>();
            if (null != _popupPvpProgress && _panelPvpProgress.gameObject.activeSelf)
            {
                _popupPvpProgress.OnBtn_Next();
                return true;
            }
        }
        UIPanel _panelLibraryItem = PanelManager.GetPanel("Popup_Item");
        if (null != _panelLibraryItem && _panelLibraryItem.gameObject.activeSelf)
        {
            _panelLibraryItem.gameObject.SetActive(false);
            return true;
        }
        UIPanel _panelLibraryEquipment = PanelManager.GetPanel("Popup_Equip");
        if (null != _panelLibraryEquipment && _panelLibraryEquipment.gameObject.activeSelf)
        {
            _panelLibraryEquipment.gameObject.SetActive(false);
            return true;
        }
        UIPanel _panelMissionInfo = PanelManager.GetPanel("Popup_MissionInfo");
        if (null != _panelMissionInfo && _panelMissionInfo.gameObject.activeSelf)
        {
            _panelMissionInfo.gameObject.SetActive(false);
            return true;
        }
        // False means nothing was open, so the caller can handle the input some other way.
        return false;
    }
    #endregion
}
