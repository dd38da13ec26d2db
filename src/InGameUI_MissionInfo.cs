/*
 * Shows a short mission progress box during a stage, or the challenge mission panel in challenge
 * mode. SetMissionProgress fills the box and restarts a timer. After that, each Update keeps the
 * box below the tip when the tip is visible and hides the box once the timer reaches two units.
 */
using UnityEngine;
using Shared;

public class InGameUI_MissionInfo : MonoBehaviour
{
    public UILabel Text_MissionDesc;
    public InGameUI_Tip Tip;

    public GameObject Obj_MissionBox;
    public UISprite Sprite_NoticeNew;
    public InGameUI_ChallengeMissionInfo UI_ChallengeMissionInfo;

    float timeDeactive = 0;
    /// <summary>
    /// Each Update adds Time.fixedDeltaTime, so the box stays up for about 2 / fixedDeltaTime
    /// frames, for example 100 frames at 0.02.
    /// </summary>
    float delayDeactive = 2;
    Vector3 Vec_OriginPosition = new Vector3();
    void Update()
    {
        SetPositionOffset();
        DelayDeactive();
    }

    /// <summary>
    /// Once the limit is reached, the box is set inactive on every frame until ResetDeactiveTimer
    /// runs again.
    /// </summary>
    void DelayDeactive()
    {
        if (timeDeactive < delayDeactive)
        {
            timeDeactive += Time.fixedDeltaTime;
        }
        else
        {
            Obj_MissionBox.gameObject.SetActive(false);
        }
    }

    void ResetDeactiveTimer()
    {
        timeDeactive = 0;
    }

    public void InitMissionUI()
    {
        if (Tutorial_Manager.Instance.is_tutorial)
        {
            gameObject.SetActive(false);
            return;
        }


        if (CommonDataCenter.m_GlobalStageModeData.isChallengeMode)
        {
            UI_ChallengeMissionInfo.InitMissionInfo();
            UI_ChallengeMissionInfo.Show();

            Obj_MissionBox.SetActive(false);
            Sprite_NoticeNew.gameObject.SetActive(false);
        }
        else
        {		
            // The box's resting position is recorded only here, in the non-challenge branch,
            // before SetPositionOffset starts moving it; without it, the offset is measured from
            // the zero vector.
            Vec_OriginPosition = Obj_MissionBox.transform.localPosition;
            Obj_MissionBox.gameObject.SetActive(false);
            UI_ChallengeMissionInfo.Hide();

            Obj_MissionBox.SetActive(false);
            Sprite_NoticeNew.gameObject.SetActive(false);
        }
    }

    public void SetMissionProgress()
    {
        if (Tutorial_Manager.Instance.is_tutorial)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

		if (CommonDataCenter.m_GlobalStageModeData.isChallengeMode)
        {
            UI_ChallengeMissionInfo.SetMissionInfo();
            UI_ChallengeMissionInfo.Show();

            Obj_MissionBox.SetActive(false);
            Sprite_NoticeNew.gameObject.SetActive(false);
        }
        else
        {
		    // When no mission progress has been updated, the whole object is hidden and no text is
		    // written.
		    if (!MissionDataCenter.isUpdatedMissionProgress)
		    {
			    gameObject.SetActive(false);
			    return;
		    }

		    StageMissionInfo updatedMission = MissionDataCenter.GetUpdatedMission();
        
		    string progressString = MissionDataCenter.GetMissionProgressString(updatedMission);
        
		    // The text is the localized mission description, a space, then the progress string.
		    Text_MissionDesc.text = string.Format("{0} {1}",Localization.Get(updatedMission.desc),progressString);
        
		    SetPositionOffset();
            UI_ChallengeMissionInfo.Hide();
            Obj_MissionBox.SetActive(true);
            Sprite_NoticeNew.gameObject.SetActive(true);

		    ResetDeactiveTimer();
        }
    }

    void SetPositionOffset()
    {
        if (Tip.gameObject.activeSelf)
        {
            // When the tip is visible, the box is moved down by the tip background's height plus
            // 7, for example a height of 40 gives the original y minus 47.
            int height = Tip.Sprite_Background.height + 7;
            Vector3 Vector3_New_Position = new Vector3(Vec_OriginPosition.x, Vec_OriginPosition.y - height,
                                                       Vec_OriginPosition.z);
            Obj_MissionBox.transform.localPosition = Vector3_New_Position;
        }
        else
        {
            Obj_MissionBox.transform.localPosition = Vec_OriginPosition;
        }
    }
}
