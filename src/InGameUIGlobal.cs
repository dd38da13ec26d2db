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
	public InGameUI_SkillChanger SkillChanger;
	public InGameUI_MissionInfo MissionInfo;
	public InGameUI_Menu Menu;
	public InGameUI_MiniMap MiniMap;
	public InGameUI_Score Score;
	public ShotNumberUI ShotNumber;
	public SkillGauge SkillGauge;
	public SingleScore SingleScore;
	public Speech_Bubble SpeechBubble;
	int m_targetScore;
	public UILabel AutoTypeLabel;
	public GameObject ShotButton;
	public GameObject ClubButtons;
	public UILabel DangerMessage;
	public ShotResult shotResult;
	public UILabel HoleEndLabel;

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
		Score.Init_Score();
		SingleScore.Init();
		m_targetScore = 0;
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
		// The hole, par and shot, the shot's number, the minimap at the ball.
		Score.Update_HoleInfo();
		ShotNumber.Activate(GameManager.shot_number);
		MiniMap.Set_MinimapImg();
		Menu.Check_Mission();
		// The skills of the equipped club skin, for this shot.
		if (CommonDataCenter.GetCharacterDetail().club_skin_instance != null)
			SkillChanger.Init(GameManager.shot_info.shot_init.used_skill_idx);
	}

	public void onMsg_READY_TO_SHOT()
	{
		ShotButton.SetActive(true);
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

	/// <summary>The shot's text and effect; MAX: as the confirmed shot was (perfect, nice or plain).</summary>
	public void OnMsg_ShowShotText(eShotType type)
	{
		if (type == eShotType.MAX)
			type = GameManager.shot_info.is_perfect_shot != 0 ? eShotType.PERFECTSHOT : NSUtils.IsNiceShotTiming(GameManager.shot_info.timing_value) ? eShotType.NICESHOT : eShotType.NORMALSHOT;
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
		m_targetScore += score;
		SingleScore.UpdateScore(m_targetScore);
		if (shotResult != null)
			shotResult.label_InfoMessage.text = score.ToString();
	}

	/// <summary>The missions' progress after a shot: the toast of a mission just cleared, or the challenge's HUD.</summary>
	public void SetMissionProgress()
	{
		MissionInfo.SetMissionProgress();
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

	/// <summary>A popup of the menu is open.</summary>
	public bool isPopupActive()
	{
		return Menu.isPopupActive();
	}

	/// <summary>Closes the menu's top popup.</summary>
	public void ClosePopup()
	{
		Menu.ClosePopup();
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
		GameManager.LoadHole(0);
	}

	#endregion
}
