/*
 * Fills a challenge mission's target/current score panel. Each Init method sets the two heading
 * labels from localization keys, then calls its matching Set method. The Set methods can be called
 * again on their own as progress changes, rewriting only the target and current numbers. Four
 * mission kinds share the same labels and differ in how the target is read and formatted: points,
 * a plain target, distance or putting count. In each one the current value turns green once it
 * reaches the target and stays white below it.
 */
using UnityEngine;
using Shared;

public class ChallengeMissionInfo_Common : MonoBehaviour
{
	public UILabel Text_TargetMission;
	public UILabel Text_TargetScore;
	public UILabel Text_CurrentMission;
	public UILabel Text_CurrentScore;
	/// <summary>
	/// These formats put the unit on the number, so 120 becomes "120 pt" or "120 [m]", while
	/// putting shows only "120".
	/// </summary>
	private string strFormatPoint = "{0} pt";
	private string strFormatDistance = "{0} [m]";
	private string strFormatPutting = "{0}";

	/// <summary>
	/// Use an Init method once when the panel is set up; the Set methods skip the heading labels,
	/// which keeps repeated updates cheap.
	/// </summary>
	public void InitScoreUpper(StageMissionMinUnitProgress mission_progress_min_unit)
	{
		Text_TargetMission.text = Localization.Get("CHALLENGE_MISSION_TARGET");
		Text_CurrentMission.text = Localization.Get("CHALLENGE_MISSION_SCORE");
		SetScoreUpper(mission_progress_min_unit);
	}

	public void SetScoreUpper(StageMissionMinUnitProgress mission_progress_min_unit)
	{
		StageMission mission = mission_progress_min_unit.mission;
		Text_TargetScore.text = string.Format(strFormatPoint, MissionDataCenter.MissionTargetNum(mission));
		Text_CurrentScore.text = string.Format(strFormatPoint, mission_progress_min_unit.progressCnt);
		// Reaching the target exactly counts as met: with a target of 5, progress 5 turns green
		// and progress 4 stays white.
		if(MissionDataCenter.MissionTargetNum(mission) > mission_progress_min_unit.progressCnt)
		{
			Text_CurrentScore.color = Color.white;
		}
		else
		{
			Text_CurrentScore.color = Color.green;
		}
	}

	public void InitScoreTarget(StageMissionMinUnitProgress mission_progress_min_unit)
	{
		Text_TargetMission.text = Localization.Get("CHALLENGE_MISSION_TARGET");
		Text_CurrentMission.text = Localization.Get("CHALLENGE_MISSION_SCORE");
		SetScoreTarget(mission_progress_min_unit);
	}


	public void SetScoreTarget(StageMissionMinUnitProgress mission_progress_min_unit)
	{
		StageMission mission = mission_progress_min_unit.mission;
		Text_TargetScore.text = string.Format(strFormatPoint, mission.arg1);
		Text_CurrentScore.text = string.Format(strFormatPoint, mission_progress_min_unit.progressCnt);
		if(MissionDataCenter.MissionTargetNum(mission) > mission_progress_min_unit.progressCnt)
		{
			Text_CurrentScore.color = Color.white;
		}
		else
		{
			Text_CurrentScore.color = Color.green;
		}
	}

	public void InitScoreDistanceCompare(StageMissionMinUnitProgress mission_progress_min_unit)
	{
		Text_TargetMission.text = Localization.Get("CHALLENGE_MISSION_VS");
		Text_CurrentMission.text = Localization.Get("CHALLENGE_MISSION_DISTANCE");
		SetScoreDistanceCompare(mission_progress_min_unit);
	}

	/// <summary>
	/// Distance missions take arg3 both as the shown target and as the threshold for the green
	/// color.
	/// </summary>
	public void SetScoreDistanceCompare(StageMissionMinUnitProgress mission_progress_min_unit)
	{
		StageMission mission = mission_progress_min_unit.mission;
		Text_TargetScore.text = string.Format(strFormatDistance, mission.arg3);
		Text_CurrentScore.text = string.Format(strFormatDistance, mission_progress_min_unit.progressCnt);
		if(mission.arg3 > mission_progress_min_unit.progressCnt)
		{
			Text_CurrentScore.color = Color.white;
		}
		else
		{
			Text_CurrentScore.color = Color.green;
		}
	}

	public void InitScorePutting(StageMissionMinUnitProgress mission_progress_min_unit)
	{
		Text_TargetMission.text = Localization.Get("CHALLENGE_MISSION_TARGET");
		Text_CurrentMission.text = Localization.Get("CHALLENGE_MISSION_SUCCESS");
		SetScorePutting(mission_progress_min_unit);
	}

	/// <summary>
	/// Putting shows bare counts with no unit, e.g. target 3 and progress 2 show "3" and "2" in
	/// white.
	/// </summary>
	public void SetScorePutting(StageMissionMinUnitProgress mission_progress_min_unit)
	{
		StageMission mission = mission_progress_min_unit.mission;
		Text_TargetScore.text = string.Format(strFormatPutting, MissionDataCenter.MissionTargetNum(mission));
		Text_CurrentScore.text = string.Format(strFormatPutting, mission_progress_min_unit.progressCnt);
		if(MissionDataCenter.MissionTargetNum(mission) > mission_progress_min_unit.progressCnt)
		{
			Text_CurrentScore.color = Color.white;
		}
		else
		{
			Text_CurrentScore.color = Color.green;
		}
	}

	/// <summary>
	/// Show and Hide switch the whole panel object, so label contents are kept while it is hidden.
	/// </summary>
	public void Show()
	{
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
