/*
 * Popup that lists the current stage step's missions, the stars earned and a map and difficulty
 * header. InitPopup works only in STAGE mode. It decodes the step number from the stage data to
 * find the theme, licence and step info, and keeps the step's mission list. Show calls
 * SetMissionProgress, which fills each slot from that list and the clear flags in the stage mode
 * data, then activates the popup. Opening plays the TweenScale and TweenAlpha forward and closing
 * plays them in reverse. FinishTweenScale hides the object only once a close is pending.
 */
using UnityEngine;

using Shared;

public class InGameUI_Popup_MissionInfo : MonoBehaviour {

    public UILabel Text_StepDesc;
    public UISprite Sprite_MapIcon;

    public UISprite[] Sprite_Star;

    public Slot_SimpleMission[] MissionSlot;

    /// <summary>
    /// True from the close button press until FinishTweenScale hides the popup.
    /// </summary>
    bool isExit = false;

    /// <summary>
    /// Missions of the current step, assigned by InitPopup. While it is empty, SetMissionProgress
    /// marks every slot EMPTY.
    /// </summary>
    System.Collections.Generic.List<StageMissionInfo> mission = new System.Collections.Generic.List<StageMissionInfo>();

    /// <summary>
    /// The tweens are played forward and then reset to their start values, so each opening animates
    /// from the beginning instead of from where the last close left them.
    /// </summary>
    void OnEnable()
    {
        isExit = false;
        gameObject.GetComponent<TweenScale>().PlayForward();
        gameObject.GetComponent<TweenAlpha>().PlayForward();
        gameObject.GetComponent<TweenScale>().enabled = true;
        gameObject.GetComponent<TweenAlpha>().enabled = true;
        gameObject.GetComponent<TweenScale>().ResetToBeginning();
        gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
    }
    void OnDisable()
    {
        isExit = false;
    }

	public void InitPopup()
	{
        // In any other game mode the popup contents are left as they were.
        if (CommonDataCenter.GameModeGlobal != Shared.eGameModeGlobal.STAGE) return;

        // game_idx packs the step. Digits from ten thousands up give the theme, the thousands
        // digit the difficulty, and the tens and hundreds the step. For example, 21350 gives theme
        // 20000, licence 21000, difficulty 1 ("Easy") and step 35.
        int stepNum = CommonDataCenter.m_GlobalStageModeData.game_idx;
        StageStepInfo stepInfo = Global_StageTable.Instance.GetStepInfo(stepNum);
        if (stepInfo == null) return;

        int generalNum = (stepNum / 10000) * 10000;
        StageThemeInfo generalInfo = Global_StageTable.Instance.GetThemeInfo(generalNum);

        int lisenceNum = (stepNum / 1000) * 1000;
        StageLicenceInfo lisenceInfo = Global_StageTable.Instance.GetLicenceInfo(lisenceNum);
        // A licence flagged as non-stage stops here, before the mission list is replaced, so the
        // popup keeps its previous missions.
        if (lisenceInfo.isStage == 0)
            return;

        mission = stepInfo.mission;

        // A second theme lookup, keyed by the index field of the theme found above, supplies the
        // map icon.
        StageThemeInfo mapInfo = Global_StageTable.Instance.GetThemeInfo(generalInfo.index);
        
        if (mapInfo != null)
        {
            Sprite_MapIcon.spriteName = mapInfo.themeIcon;
            Sprite_MapIcon.MakePixelPerfect();
        }

        int stage_step = (stepNum / 1000) % 10;
        int game_step = (stepNum / 10) % 100;

        // Index 0 is empty, so difficulty digit 0 prints nothing in that position. The digit must
        // be 0 to 3.
        string[] stage_steps = { "", "Easy", "Normal", "Hard" };

        // The NGUI color tags show the theme name in yellow and the rest in white.
        Text_StepDesc.text = string.Format("[ffff00]{0}[ffffff] / {1} / STEP {2}", Localization.Get(generalInfo.name_key), stage_steps[stage_step], game_step);
    }

    public void Show()
    {
        SetMissionProgress();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns true only when every SetMissionState call on a slot with a mission returned true;
    /// the EMPTY calls do not count. starCnt counts cleared non-essential missions and decides how
    /// many stars are lit.
    /// </summary>
    public bool SetMissionProgress()
    {
        bool ret = true;

        int starCnt = 0;

        for (int i = 0; i < MissionSlot.Length; i++)
        {
            if (i < mission.Count)
            {
                StageMissionInfo missionInfo = mission[i];

                // This progress comes from MissionDataCenter, separate from the clear flag in the
                // stage data. It only drives the clear box and the text color below.
                StageMissionUnitProgress progress = MissionDataCenter.GetMissionUnitProgress(missionInfo);
                MissionSlot[i].SetMissionSlot(missionInfo.level, missionInfo.desc, missionInfo.itemIndex, missionInfo.itemQty);

                Global_StageStep CurStageStep = CommonDataCenter.m_GlobalStageModeData.get_step_info(CommonDataCenter.m_GlobalStageModeData.game_idx);
                if (CurStageStep != null && CurStageStep.missions.Count > 0)
                {
                    for (int j = 0; j < CurStageStep.missions.Count; j++)
                    {
                        // Missions are matched by id against the table's index, and the first
                        // match ends the search. If none matches, the slot's state is left as it
                        // was.
                        if (CurStageStep.missions[j].id == missionInfo.index)
                        {
                            Global_StageMission stageMission = CurStageStep.missions[j];
                            if (stageMission.isClear)
                            {
                                // Cleared essential missions get their own complete state and add
                                // no star; only cleared challenge missions count toward stars.
                                if (missionInfo.is_Essential)
                                    ret = ret & MissionSlot[i].SetMissionState(eMissionSlotState.ESSENTIAL_COMPLETE_EF, true);
                                else
                                {
                                    ret = ret & MissionSlot[i].SetMissionState(eMissionSlotState.COMPLETE_EF, true);
                                    starCnt++;
                                }
                            }
                            else
                            {
                                if (missionInfo.is_Essential)
                                    ret = ret & MissionSlot[i].SetMissionState(eMissionSlotState.ESSENTIAL, false);
                                else
                                    ret = ret & MissionSlot[i].SetMissionState(eMissionSlotState.CHALLENGE, false);
                            }
                            break;
                        }
                    }
                }
                else
                {
                    if (missionInfo.is_Essential)
                        ret = ret & MissionSlot[i].SetMissionState(eMissionSlotState.ESSENTIAL, false);
                    else
                        ret = ret & MissionSlot[i].SetMissionState(eMissionSlotState.CHALLENGE, false);
                }

                // Essential missions always hide the clear box and use the challenge text color,
                // whatever their progress.
                if (!missionInfo.is_Essential)
                {
                    if (progress.isClear)
                    {
                        MissionSlot[i].sprite_ClearBox.gameObject.SetActive(true);
                        MissionSlot[i].SetTextColor(eMissionSlotState.COMPLETE_EF);
                    }
                    else
                    {
                        MissionSlot[i].sprite_ClearBox.gameObject.SetActive(false);
                        MissionSlot[i].SetTextColor(eMissionSlotState.CHALLENGE);
                    }
                }
                else
                {
                    MissionSlot[i].sprite_ClearBox.gameObject.SetActive(false);

                    MissionSlot[i].SetTextColor(eMissionSlotState.CHALLENGE);
                }

                MissionSlot[i].SetProgress(missionInfo);
            }
            else
                MissionSlot[i].SetMissionState(eMissionSlotState.EMPTY, false);

        }

        // The first starCnt stars use the lit sprite. For example, two cleared challenges out of
        // three stars give "star_08", "star_08", "star_07".
        for (int i = 0; i < Sprite_Star.Length; i++)
        {
            if (i < starCnt)
                Sprite_Star[i].spriteName = "star_08";
            else
                Sprite_Star[i].spriteName = "star_07";
        }

        return ret;
    }
    /// <summary>
    /// Closing only starts the reverse tweens; the popup stays active until FinishTweenScale sees
    /// isExit.
    /// </summary>
    public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        isExit = true;
        gameObject.GetComponent<TweenScale>().PlayReverse();
        gameObject.GetComponent<TweenAlpha>().PlayReverse();
    }

    /// <summary>
    /// Because it acts only when a close is pending, a call at the end of the opening tween leaves
    /// the popup open.
    /// </summary>
    public void FinishTweenScale()
    {
        if (isExit == true)
        {
            gameObject.SetActive(false);
            isExit = false;
        }
    }
    
}
