/*
 * Tracks stage-mode mission state in static fields that every caller shares. InitMissionInfo loads
 * a step's mission list and the localized text formats. UpdateMissionProgress compares each new
 * progress list with the stored snapshot to find a mission that has just become cleared, then
 * replaces the snapshot with the new list. The getters build progress text, percentages and
 * lookups from that snapshot and mission list, so InitMissionInfo should run before them. The
 * class also keeps the farthest shot distance, a rank value, a server-time deadline and a loading
 * duration, and Clear resets much of this state.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

using Shared;
using PVPServer;

public class MissionDataCenter : MonoBehaviour
{ 
    private static List<StageMissionInfo> mission = new List<StageMissionInfo>();
    /// <summary>
    /// Snapshot of the last progress list passed to UpdateMissionProgress; all progress getters
    /// read from it rather than from live data.
    /// </summary>
    private static StageMissionProgressList pre_mission_progress = new StageMissionProgressList();
    /// <summary>
    /// Last mission found newly cleared by UpdateMissionProgress; a later update that finds none
    /// leaves it unchanged, and Clear does not reset it.
    /// </summary>
    private static StageMissionInfo UpdatedMission = new StageMissionInfo();
    private static bool s_isUpdatedMissionProgress = false;

    /// <summary>
    /// Shown by the RANK_IN progress text; reset to 0 by InitMissionInfo and Clear.
    /// </summary>
    private static int rank = 0;
    /// <summary>
    /// Largest whole-number ball distance from the shot start seen by UpdateMaxDistance since the
    /// last reset.
    /// </summary>
    private static int maxDistance = 0;
    
    /// <summary>
    /// Defaults used until SetLocalizeStringFormat replaces them; the progress format takes the
    /// current count and then the target, so 2 of 5 prints (2 / 5).
    /// </summary>
    private static string strFormatShotMissionProgress = "({0} / {1})";
    private static string strComplete = "(Complete)";
    private static string strNotComplete = "(InComplete)";
    /// <summary>
    /// Built once at static initialization from the distance unit in effect at that moment.
    /// </summary>
    private static string strFormatDistance = "({0}" + CommonDataCenter.DistanceUnit.ToString() + ")";
    private static string strFormatRank = "({0}등)";
    private static string strFormatRecored = "({0}회)";
    /// <summary>
    /// Deadline in server time set by SetRemainTime; it holds the default DateTime until then.
    /// </summary>
    private static System.DateTime EndTime = new System.DateTime();

    private static System.DateTime LoadingStartTime = new System.DateTime();
    private static System.DateTime LoadingEndTime = new System.DateTime();

    public static bool isUpdatedMissionProgress
    {
        get { return s_isUpdatedMissionProgress; }
        set { s_isUpdatedMissionProgress = value; }
    }

    // 호출될 일이 마땅치 않으니 Reset처럼 생각해자.
    public static void InitMissionInfo(int stepIndex)
    {
        // Outside stage mode nothing changes, including the text formats.
        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.STAGE) return;

        StageStepInfo StageStepData = Global_StageTable.Instance.GetStepInfo(stepIndex);
        // An unknown step index also leaves all state in place, including the previous mission
        // list.
        if (StageStepData == null)
            return;

        SetLocalizeStringFormat();
        // Keeps a reference to the step table's own list, so GetCurrentMission hands out that same
        // list.
        mission = StageStepData.mission;
        maxDistance = 0;
        rank = 0;

        if (CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0 && 
            CommonDataCenter.m_progressHoleScore.shot_number == 1)
        {
            // 첫 샷날리기 아닌 경우는 사용중인 미션 정보를 파괴할 수 있으니 InitMissionInfo메서드를 타지 말자
            pre_mission_progress.Init(stepIndex);
        }
    }

    // 미션에 사용할 문구 갱신
    private static void SetLocalizeStringFormat()
    {
        strFormatShotMissionProgress = Localization.Get("MISSION_DATACENTER_PROGRESS");
        strComplete = Localization.Get("MISSION_DATACENTER_COMPLETE");
        strNotComplete = Localization.Get("MISSION_DATACENTER_INCOMPLETE");
        strFormatDistance = Localization.Get("MISSION_DATACENTER_DISTANCE");
        strFormatRank = Localization.Get("MISSION_DATACENTER_RANK");
        strFormatRecored = Localization.Get("MISSION_DATACENTER_RECORED");
    }

    // 미션 갱신. 어느 미션이 갱신되었는 지 확인할 수 있음.
    public static void UpdateMissionProgress(StageMissionProgressList mission_progress)
    {
        // The flag is cleared first so it reports only this call's result; the comparison reads
        // the old snapshot, so it must finish before CopyMissionProgress overwrites it at the end.
        isUpdatedMissionProgress = false;
        for (int i = 0; i < mission.Count; ++i)
        {
            StageMissionInfo mission_info = mission[i];
            // Either unit may be null when its id is missing from a list, and isMissionClear
            // treats that as no change.
            StageMissionUnitProgress curProgressUnit = FindMissionProgressUnit(mission_progress, mission_info);
            StageMissionUnitProgress preProgressUnit = FindMissionProgressUnit(pre_mission_progress, mission_info);
            bool is_mission_clear = isMissionClear(curProgressUnit, preProgressUnit);
            // 미션이 갱신되었을 경우
            if (!is_mission_clear)
            {
                isUpdatedMissionProgress = true;
                UpdatedMission = mission_info;
                // Only the first newly cleared mission in list order is recorded: if missions 2
                // and 3 both become clear in one update, UpdatedMission becomes mission 2.
                break;
            }
        }
        // 갱신된 미션 정보 카피
        CopyMissionProgress(mission_progress);
    }
    
    /// <summary>
    /// Linear search that matches a unit's id against the mission's index; returns the first match,
    /// or null when there is none.
    /// </summary>
    private static StageMissionUnitProgress FindMissionProgressUnit(StageMissionProgressList mission_progress, StageMissionInfo mission_info)
    {
        for (int i = 0; i < mission_progress.missions.Count; ++i)
        {
            StageMissionUnitProgress unitProgress = mission_progress.missions[i];
            if (unitProgress.id == mission_info.index)
            {
                return unitProgress;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Returns false only when the stored unit was not cleared and the new one is, meaning the
    /// mission was cleared by this update; a missing unit on either side, or any other combination,
    /// returns true.
    /// </summary>
    private static bool isMissionClear(StageMissionUnitProgress curProgressUnit, StageMissionUnitProgress preProgressUnit)
    {
        if (curProgressUnit == null) return true;
        if (preProgressUnit == null) return true;
        if (preProgressUnit.isClear == false && curProgressUnit.isClear == true)
        {
            return false;
        }

        return true;
    }
    
    private static void CopyMissionProgress(StageMissionProgressList mission_progress)
    {
        // Replaces the snapshot's contents with the new list's units in the same order; the
        // snapshot object stays the same, so references obtained from GetMissionProgressList keep
        // seeing it.
        pre_mission_progress.missions.Clear();
        for (int i = 0; i < mission_progress.missions.Count; ++i)
        {
            StageMissionUnitProgress unitProgress = mission_progress.missions[i];
            pre_mission_progress.missions.Add(unitProgress);
        }
    }
    
    public static void UpdateMaxDistance()
    {
        // The distance is cast to int, so 152.9 becomes 152.
        int distance = (int)NSUtils.GetDistance2D(Ball.GetBallPos(), GameManager.shot_start_pos);
        if (distance > maxDistance)
            maxDistance = distance;
    }
    
    // 미션 진행 정보 표시 텍스트 갱신
    public static string GetMissionProgressString(StageMissionInfo mission_info)
    {
        // Expects the snapshot to hold a unit with this mission's index; the lookup returns null
        // otherwise.
        StageMissionUnitProgress progressUnit = FindMissionProgressUnit(pre_mission_progress, mission_info);

        // 미션 완료
        if (progressUnit.isClear)
            return strComplete;

        // Only the first sub-mission's code chooses the display; a unit with no sub-missions, or a
        // code not listed below, yields an empty string.
        if (progressUnit.missions.Count > 0)
        {
            eStageMissionCode missionCode = progressUnit.missions[0].mission.missionCode;
            switch (missionCode)
            {
                case eStageMissionCode.RESULT:
                case eStageMissionCode.RESULT_UPPER:
                case eStageMissionCode.RESULT_CONTINUE:
                case eStageMissionCode.PUTTING_CONTINUE:
                case eStageMissionCode.PUTTING_UPPER:
                case eStageMissionCode.PUTTING_LIMIT:
                case eStageMissionCode.NICESHOT_UPPER:
                case eStageMissionCode.NICESHOT_CONTINUE:
                case eStageMissionCode.COIN_ALL:
                case eStageMissionCode.COIN_UPPER:
                case eStageMissionCode.COIN_THIS:
                case eStageMissionCode.PERFECTSHOT_UPPER:
                case eStageMissionCode.ITEM_USE:
                case eStageMissionCode.SKILL_BALL:
                case eStageMissionCode.CLUB:
                    return GetShotMissionProgress(progressUnit);
                
                case eStageMissionCode.SHOT_TO_WHERE:
                case eStageMissionCode.SKILL:
                case eStageMissionCode.NO_SKILL:
                case eStageMissionCode.TARGET:
                case eStageMissionCode.COIN_NOTTHIS:
                case eStageMissionCode.COIN_MUST:
                case eStageMissionCode.SHOT_TYPE:
                case eStageMissionCode.SHOT_TYPE_MUST:
                case eStageMissionCode.SHOT_TYPE_LIMIT:
                case eStageMissionCode.SHOT_TYPE_LOWER:
                case eStageMissionCode.CHECK_OBJECT_SHOT:
                case eStageMissionCode.SHOT_COUNT:
                case eStageMissionCode.COMPLETE_STEP:
                case eStageMissionCode.WIN:
                case eStageMissionCode.EQUIP:
                    return GetShotMissionProgress(progressUnit);
                
                // Distance codes show the overall maxDistance, not a value taken from this unit.
                case eStageMissionCode.DISTANCE_UPPER:
                case eStageMissionCode.DISTANCE_MUST:
                case eStageMissionCode.DISTANCE_SUM:
                    return GetDistanceMissionProgress();

                case eStageMissionCode.RANK_IN:
                    return GetRankMissionProgress();
            
                // 기본 스코어메이커 모드의 미션에 등장하지 않음 준비된 클래스
                case eStageMissionCode.RESULT_SUM_UPPER:
                case eStageMissionCode.RESULT_TYPE_UPPER:
                    return GetShotMissionProgress(progressUnit);
            }
        }

        return string.Empty;
    }
    
    // 미션 진행 정보 갱신.
    private static string GetShotMissionProgress(StageMissionUnitProgress missionProgressUnit)
    {
        StringBuilder sb = new StringBuilder();

        // Appends one formatted pair per sub-mission with no separator; counts 1 and 0 against
        // targets 3 and 1 give (1 / 3)(0 / 1) with the default format.
        for (int i = 0; i < missionProgressUnit.missions.Count; ++i)
        {
            int total_progress_num = 0;
            int progress_num = 0;
            StageMissionMinUnitProgress unitProgress = missionProgressUnit.missions[i];
            progress_num = unitProgress.progressCnt;
            total_progress_num = MissionTargetNum(unitProgress.mission);

            sb.AppendFormat(strFormatShotMissionProgress, progress_num, total_progress_num);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Chooses which of the mission's three arguments is the target count by code; COIN_UPPER with
    /// arg3 = 5 gives 5, and any code outside the first three groups gives 1.
    /// </summary>
    public static int MissionTargetNum(StageMission mission)
    {
        eStageMissionCode mission_code = mission.missionCode;
        int arg1 = mission.arg1;
        int arg2 = mission.arg2;
        int arg3 = mission.arg3;

        switch (mission_code)
        {
            case eStageMissionCode.RESULT:
            case eStageMissionCode.RESULT_UPPER:
            case eStageMissionCode.SCORE_UPPER:
            case eStageMissionCode.NICESHOT_UPPER:
            case eStageMissionCode.PERFECTSHOT_UPPER:
            case eStageMissionCode.RESULT_SUM_UPPER:
            case eStageMissionCode.RANK_IN:
                return arg1;

            case eStageMissionCode.PUTTING_CONTINUE:
            case eStageMissionCode.PUTTING_UPPER:
            case eStageMissionCode.PUTTING_LIMIT:
            case eStageMissionCode.SHOT_TYPE_LOWER:
            case eStageMissionCode.ITEM_USE:
            case eStageMissionCode.RESULT_TYPE_UPPER:
            case eStageMissionCode.SKILL_BALL:
                return arg2;

            case eStageMissionCode.COIN_UPPER:
            case eStageMissionCode.COIN_THIS:
                return arg3;

            case eStageMissionCode.SKILL:
            case eStageMissionCode.NO_SKILL:
            case eStageMissionCode.TARGET:
            case eStageMissionCode.COIN_ALL:
            case eStageMissionCode.COIN_NOTTHIS:
            case eStageMissionCode.COIN_MUST:
            case eStageMissionCode.SHOT_TYPE:
            case eStageMissionCode.SHOT_TYPE_MUST:
            case eStageMissionCode.SHOT_TYPE_LIMIT:
            case eStageMissionCode.CHECK_OBJECT_SHOT:
            case eStageMissionCode.DISTANCE_UPPER:
            case eStageMissionCode.DISTANCE_MUST:
            case eStageMissionCode.COMPLETE_STEP:
            default:
                return 1;
        }
    }
    
    private static string GetCompleteMissionProgress(StageMissionUnitProgress missionProgressUnit)
    {
        if (missionProgressUnit.isClear)
        {
            return strComplete;
        }
        else
        {
            return strNotComplete;
        }
    }
    
    private static string GetDistanceMissionProgress()
    {
        return string.Format(strFormatDistance, maxDistance);
    }

    /// <summary>
    /// Calls UpdateRank before formatting, then prints the stored rank.
    /// </summary>
    private static string GetRankMissionProgress()
    {
        UpdateRank();
        return string.Format(strFormatRank, rank);
    }

    private static void UpdateRank()
    {
        // 점수차 계산으로 필요없는듯...
        if (CommonDataCenter.m_GlobalStageModeData.isVSMode)
        {
            // Returns early when the current map index has no entry in the bot list.
            if (CommonDataCenter.m_GlobalStageModeData.maplist_idx >= CommonDataCenter.m_BotDataList.Count)
            {
                return;
            }

            // Sorts a copy, so the shared bot list keeps its order; the comparer puts a higher
            // sumshotcount first and, on equal counts, a lower sumscore first, giving (5 shots,
            // 300) before (5 shots, 320) before (4 shots, 100).
            List<RoomUserInfo> ranker = new List<RoomUserInfo>(CommonDataCenter.m_BotDataList[CommonDataCenter.m_GlobalStageModeData.maplist_idx]);

            // 샷 수가 같을 경우 스코어로 랭크를 판단하기 때문에 미리 스코어 순으로 정렬을 수행하여 줌.
            ranker.Sort((RoomUserInfo info1, RoomUserInfo info2) => 
            {
                if (info2.sumshotcount.CompareTo(info1.sumshotcount) == 0)              // 샷 수가 같을 경우
                    return info1.sumscore.CompareTo(info2.sumscore);                    // 스코어로 정렬

                return info2.sumshotcount.CompareTo(info1.sumshotcount);                // 샷 수로 비교 
            });
        }
    }
    
    private static string GetRecordMissionProgress(StageMissionUnitProgress missionProgressUnit)
    {
        int total_progress_num = 0;
        // Sums the counts across sub-missions, so counts 2 and 3 print 5 in the record format.
        for (int i = 0; i < missionProgressUnit.missions.Count; ++i)
        {
            StageMissionMinUnitProgress unitProgress = missionProgressUnit.missions[i];
            total_progress_num += unitProgress.progressCnt;
        }
        return string.Format(strFormatRecored, total_progress_num);
    }
    
    // 미션 진행률
    public static float GetMissionProgressPercent(StageMissionInfo mission_info)
    {
        StageMissionUnitProgress progressUnit = FindMissionProgressUnit(pre_mission_progress, mission_info);
        int progress = 0;
        int max_progress = 0;
        // Sums counts and targets across all sub-missions before dividing, so counts 4 and 0
        // against targets 2 and 3 give 4/5 = 0.8; only the overall ratio is clamped to 1.
        for (int i = 0; i < progressUnit.missions.Count; ++i)
        {
            StageMissionMinUnitProgress unitProgress = progressUnit.missions[i];
            progress += unitProgress.progressCnt;
            max_progress += MissionTargetNum(unitProgress.mission);
        }

        return Mathf.Clamp01((float)progress / (float)max_progress);
    }

    // 주어진 공략 인덱스 번호의 미션의 주어진 미션 코드에 해당하는 미션 진행 정보 반환
    public static StageMissionMinUnitProgress GetMissionMinUnitProgress(StageMissionInfo mission_info, eStageMissionCode mission_code)
    {
        // Returns the first sub-mission with the given code, or null when there is none; the unit
        // itself must exist in the snapshot.
        StageMissionUnitProgress progressUnit = FindMissionProgressUnit(pre_mission_progress, mission_info);

        for (int i = 0; i < progressUnit.missions.Count; i++)
        {
            if (progressUnit.missions[i].mission.missionCode == mission_code)
            {
                return progressUnit.missions[i];
            }
        }

        return null;
    }


    // 공략 인덱스 번호에 해당하는 미션 진행 정보 반환
    public static StageMissionUnitProgress GetMissionUnitProgress(StageMissionInfo mission_info)
    {
        return FindMissionProgressUnit(pre_mission_progress, mission_info);
    }

    #region === 외부참조 메서드
    // 어떤 미션이 갱신되었는 지 확인하기 위해 외부에서 호출됨
    public static string GetMissionDesc(int mission_index)
    {
        // Finds the mission by index in the current list and returns its localized description, or
        // an empty string when the index is not found.
        for (int i = 0; i < mission.Count; ++i)
        {
            StageMissionInfo mission_info = mission[i];
            if (mission_info.index == mission_index)
            {
                return Localization.Get(mission_info.desc);
            }
        }
        
        return string.Empty;
    }

    public static StageMissionInfo GetUpdatedMission()
    {
        return UpdatedMission;
    }

    // 어떤 미션 단위(gk_bogey, gk_100m 등)의 미션정보를 통째로 반환함
    public static StageMissionProgressList GetMissionProgressList()
    {
        // Returns the live snapshot object, which later UpdateMissionProgress calls refill in
        // place.
        return pre_mission_progress;
    }
    #endregion

    public static List<StageMissionInfo> GetCurrentMission()
    {
        return mission;
    }

    public static StageMissionInfo GetCurrentEssentialMission()
    {
        // Returns the first essential mission in list order, or null when none is marked.
        for (int i = 0; i < mission.Count; ++i)
        {
            if (mission[i].is_Essential)
            {
                return mission[i];
            }
        }

        return null;
    }

    public static void SetRemainTime(long remainTime)
    {
        // remainTime is added as DateTime ticks of 100 nanoseconds, so 10 seconds is 100,000,000.
        EndTime = new System.DateTime(Time_Handler.ServerTime.Ticks + remainTime);
    }

    public static System.TimeSpan GetRemainTime()
    {
        // The result turns negative once the server clock passes EndTime.
        return EndTime - Time_Handler.ServerTime;
    }

    public static void SetLoadingStartTime(System.DateTime start_time)
    {
        LoadingStartTime = start_time;
    }
    public static void SetLoadingEndTime(System.DateTime end_time)
    {
        LoadingEndTime = end_time;
    }

    public static long GetLoadingTimeTick()
    {
        // Both setters should be called first, because an unset time counts as tick 0.
        return LoadingEndTime.Ticks - LoadingStartTime.Ticks;
    }

    public static void Clear()
    {
        mission = new List<StageMissionInfo>();
        // Re-initializes the snapshot with the game index rather than a step index;
        // UpdatedMission, the loading times and the text formats are not reset here.
        pre_mission_progress.Init(CommonDataCenter.m_GlobalStageModeData.game_idx);
        s_isUpdatedMissionProgress = false;
        rank = 0;
        EndTime = new System.DateTime();
        maxDistance = 0;
    }
}
