/*
 * Holds one daily, weekly or progress mission as shown to the player. The static factories copy a
 * table definition, then the Override methods lay the user's saved progress over it. A daily or
 * weekly entry accepts only daily user data, and a progress entry only progress data, each matched
 * by id. The bool result tells the caller whether the record was applied.
 */
namespace Shared
{
    public class AchievementInfo
    {
        public eMissionType     type;
        /// <summary>
        /// Stays -1 until a factory sets it from the definition.
        /// </summary>
        public int              id = -1;
        public string           title = string.Empty;
        public string           description = string.Empty;
        public string           iconName = string.Empty;

        public int              goalCount = 1;
        public int              progressCount = 0;

        public int              rewardItemIndex = 0;
        public int              rewardItemQty = 0;

        public bool             isCleared  = false;
        public bool             isRewarded = false;

        public int              dispPriority = 0;


        /// <summary>
        /// Returns null for a null definition; passing false makes the entry WEEKLY, and
        /// dispPriority stays 0 for these entries.
        /// </summary>
        static public AchievementInfo MakeFromGameMission(Global_GameMission baseInfo, bool isDailyMission)
        {
            if (baseInfo == null) return null;
            AchievementInfo info = new AchievementInfo();

            // 일일 또는 주간 미션만 처리함
            if (isDailyMission) info.type = eMissionType.DAILY;
            else                info.type = eMissionType.WEEKLY;

            info.id = baseInfo.mission_key;
            info.title = baseInfo.mission_name;
            info.description = baseInfo.mission_desc;
            info.goalCount = baseInfo.goal_count;
            info.iconName = baseInfo.icon_name;
            info.rewardItemIndex = baseInfo.item_index;
            info.rewardItemQty = baseInfo.give_qty;

            return info;
        }

        public bool OverrideFromDailyData(MissionDailyUserData userData)
        {
            if (type != eMissionType.PROGRESS && id == userData.seqMissionID)
            {
                progressCount = userData.progressCount;
                // The user data stores flags as integers, and any positive value counts as true.
                isCleared  = userData.isCleared > 0 ? true : false;
                isRewarded = userData.isRewarded > 0 ? true : false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for a null definition; otherwise fills every display field, including
        /// dispPriority, from the definition, while progress and flags keep their defaults until
        /// OverrideFromProgressData runs.
        /// </summary>
        static public AchievementInfo MakeFromProgressMission(ProgressMissionBase baseInfo)
        {
            if (baseInfo == null) return null;

            return new AchievementInfo {
                type             = eMissionType.PROGRESS,
                id               = baseInfo.seq,
                title            = baseInfo.name,
                description      = baseInfo.name_detail,
                goalCount        = baseInfo.goalCount,
                iconName         = baseInfo.icon_name,
                rewardItemIndex  = baseInfo.rewardItemIdx,
                rewardItemQty    = baseInfo.rewardItemQty,
                dispPriority     = baseInfo.dispPriority,
            };
        }

        public bool OverrideFromProgressData(MissionProgressUserData userData)
        {
            if (type == eMissionType.PROGRESS && id == userData.seqMissionID)
            {
                progressCount = userData.progressCount;
                isCleared  = userData.isCleared > 0 ? true : false;
                isRewarded = userData.isRewarded > 0 ? true : false;
                return true;
            }
            return false;
        }
    }
}
