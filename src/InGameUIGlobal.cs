using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// The in-game HUD panel: the shot gauge and its button, the clubs, the wind, the messages of each step
/// of a shot, the shot's result, the skill banner and the hole's end. GameManager tells it each step.
/// </summary>
public class InGameUIGlobal : MonoBehaviour
{
	public static InGameUIGlobal instance;

	public ShotGauge ShotGauge;
	public InGameUI_ClubChanger ClubChanger;
	public WindMeter WindMeter;
	public UILabel SkipMsg;
	public GameObject AutoPutting;
	public UILabel ShowSlowMotionLabel;
	public GameObject Effect_SlowMotion;
	public UISlider ViewSlider;
	public InGameUI_SkillProduction SkillProduction;
	public UILabel AutoTypeLabel;
	public GameObject ShotButton;
	public GameObject ClubButtons;
	public UILabel DangerMessage;
	public ShotResult shotResult;
	public UILabel HoleEndLabel;
	public List<GameObject> m_popups = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	#region GameManager's steps

	public void OnMsg_Intro()
	{
		HideAllUI();
		SkipMsg.gameObject.SetActive(true);
		if (shotResult != null)
			shotResult.OnIntro();
	}

	public void onMsg_INTRO_CHARACTER_ENTER()
	{
		HideAllUI();
	}

	public void OnMsg_ReadyToShot()
	{
		HideAllUI();
		ClubButtons.SetActive(true);
		WindMeter.gameObject.SetActive(true);
		WindMeter.SetWind(GameManager.shot_info.shot_init.wind_dir, GameManager.shot_info.shot_init.wind_speed);
	}

	public void onMsg_READY_TO_SHOT()
	{
		ShotButton.SetActive(true);
	}

	void onMsg_READY_TO_SHOT_EXIT()
	{
	}

	public void OnMsg_ShotStep1()
	{
		ShotButton.SetActive(true);
		ClubButtons.SetActive(true);
	}

	public void OnMsg_ShotStep1_Exit()
	{
		ClubButtons.SetActive(false);
	}

	public void OnMsg_ShotStep2()
	{
		ShotGauge.gameObject.SetActive(true);
	}

	public void OnMsg_Flying(bool isCheat)
	{
		ShotButton.SetActive(false);
		ShotGauge.gameObject.SetActive(false);
	}

	public void OnMsg_ShowShotText(eShotType type)
	{
		if (shotResult != null && type != eShotType.MAX)
			shotResult.ShowShotEffect(type);
	}

	public void OnMsg_ReadyToPutt()
	{
		OnMsg_ReadyToShot();
	}

	public void OnMsg_PuttStep1(bool isCancel)
	{
		ShotButton.SetActive(true);
		ShotGauge.gameObject.SetActive(true);
	}

	public void OnMsg_PuttStep2()
	{
		ClubButtons.SetActive(false);
	}

	public void OnMsg_BeforePuttRolling()
	{
		ShotButton.SetActive(false);
		ShotGauge.gameObject.SetActive(false);
		AutoPutting.SetActive(false);
	}

	public void OnMsg_PuttRolling()
	{
	}

	public void OnMsg_PuttRollingEnd()
	{
	}

	/// <summary>The lie the ball came to rest on.</summary>
	public void OnMsg_ShotResult(eShotResultType result)
	{
		if (shotResult != null)
			shotResult.ShowResult(result);
	}

	/// <summary>The hole is over: its strokes against par.</summary>
	public void OnMsg_HoleEnd(int strokes, int par)
	{
		HoleEndLabel.gameObject.SetActive(true);
		int diff = strokes - par;
		eHoleResultType type = diff <= -2 ? eHoleResultType.eagle : diff == -1 ? eHoleResultType.birdie : diff == 0 ? eHoleResultType.par : diff == 1 ? eHoleResultType.bogey : eHoleResultType.FAIL;
		HoleEndLabel.text = NSUtils.ToStringHoleResultType(type);
	}

	public void OnMsg_TargetScore(int score, FlyingObj obj)
	{
		if (shotResult != null)
			shotResult.label_InfoMessage.text = score.ToString();
	}

	public void SetMissionProgress()
	{
	}

	public void HideAllUI()
	{
		SkipMsg.gameObject.SetActive(false);
		ShotButton.SetActive(false);
		ClubButtons.SetActive(false);
		ShotGauge.gameObject.SetActive(false);
		AutoPutting.SetActive(false);
		DangerMessage.gameObject.SetActive(false);
		HoleEndLabel.gameObject.SetActive(false);
	}

	/// <summary>Warns when the aimed landing point lies in OB or a hazard.</summary>
	public void CheckDangerMessage()
	{
		string surface;
		Ground.IntersectPoint(GameManager.recommended_dest.x, GameManager.recommended_dest.z, out surface);
		DangerMessage.gameObject.SetActive(surface == "OB" || surface == "WaterHazard");
	}

	#endregion

	#region Buttons

	public bool isPopupActive()
	{
		return m_popups.Exists(x => x.activeSelf);
	}

	/// <summary>Closes the last opened pop-up.</summary>
	public void ClosePopup()
	{
		GameObject popup = m_popups.FindLast(x => x.activeSelf);
		if (popup != null)
			popup.SetActive(false);
	}

	/// <summary>Asks whether to leave the game.</summary>
	public void OnBtn_Back()
	{
		PanelManager.ShowPanel("InGame_Popup_ExitGame", true);
	}

	/// <summary>The shot button: it starts the swing (or the putt), then each tap goes to the gauge.</summary>
	public void OnBtn_Shot()
	{
		GameManager gm = GameManager.instance;
		switch (gm.GetState())
		{
			case InGameState.SHOT_STEP_1:
				SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START);
				gm.SetState(InGameState.SHOT_STEP_2);
				break;
			case InGameState.PUTT_STEP_1:
				SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START);
				gm.SetState(InGameState.PUTT_STEP_2);
				break;
			case InGameState.SHOT_STEP_2:
			case InGameState.PUTT_STEP_2:
				ShotGauge.OnPress_Shot();
				break;
		}
	}

	public void SkillProductionStart(int skill_idx, int skill_lv)
	{
		SkillProduction.StartProduction(skill_idx, skill_lv);
	}

	/// <summary>Replay from the result screen: the stage starts again from its first map.</summary>
	public void ReStartBtnCallback()
	{
		CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
		CommonDataCenter.Provider.FinishHoleCount = 0;
		CommonDataCenter.m_progressHoleScore.Reset(0);
		CommonDataCenter.m_progressGameInfo.shot_init.start_x = CommonDataCenter.m_progressGameInfo.shot_init.start_z = 0f;
		SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
	}

	#endregion
}
