using UnityEngine;
using Shared;

/// <summary>
/// The challenge's HUD: its essential mission's target against the score so far, by the kind of mission,
/// and the time limit.
/// </summary>
public class InGameUI_ChallengeMissionInfo : MonoBehaviour
{
	public ChallengeMissionInfo_Common Common;
	public ChallengeMissionInfo_TimeLimit TimeLimit;

	/// <summary>
	/// Null when there is no current essential mission; both callers then change nothing.
	/// </summary>
	StageMissionMinUnitProgress Progress()
	{
		StageMissionInfo mission = MissionDataCenter.GetCurrentEssentialMission();
		return mission != null ? MissionDataCenter.GetMissionMinUnitProgress(mission, mission.mission.missionCode) : null;
	}

	public void InitMissionInfo()
	{
		StageMissionMinUnitProgress p = Progress();
		if (p == null)
			return;
		switch (p.mission.missionCode)
		{
			case eStageMissionCode.SCORE_UPPER: Common.InitScoreUpper(p); break;
			case eStageMissionCode.TARGET: Common.InitScoreTarget(p); break;
			case eStageMissionCode.DISTANCE_UPPER:
			// Both distance codes share one display.
			case eStageMissionCode.DISTANCE_MUST: Common.InitScoreDistanceCompare(p); break;
			// Every other mission code is shown as a putting mission.
			default: Common.InitScorePutting(p); break;
		}
		// The time limit is drawn only here; SetMissionInfo leaves it alone.
		TimeLimit.UpdateTimeLimit();
	}

	public void SetMissionInfo()
	{
		StageMissionMinUnitProgress p = Progress();
		if (p == null)
			return;
		switch (p.mission.missionCode)
		{
			case eStageMissionCode.SCORE_UPPER: Common.SetScoreUpper(p); break;
			case eStageMissionCode.TARGET: Common.SetScoreTarget(p); break;
			case eStageMissionCode.DISTANCE_UPPER:
			case eStageMissionCode.DISTANCE_MUST: Common.SetScoreDistanceCompare(p); break;
			default: Common.SetScorePutting(p); break;
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
