namespace Shared
{
    /// <summary>
    /// Codes are explicit, so reordering lines keeps the stored values.
    /// </summary>
    public enum eStageMissionCode
    {
        NONE = 0,
        RESULT = 1,
        RESULT_UPPER = 2,
        RESULT_CONTINUE = 3,
        PUTTING_CONTINUE = 4,
        PUTTING_UPPER = 5,
        PUTTING_LIMIT = 6,
        SHOT_TO_WHERE = 7,
        SKILL = 8,
        NO_SKILL = 9,
        TARGET = 10,
        SCORE_UPPER = 11,
        NICESHOT_UPPER = 12,
        NICESHOT_CONTINUE = 13,
        STEP_BY = 14,
        COIN_ALL = 15,
        COIN_UPPER = 16,
        COIN_THIS = 17,
        COIN_NOTTHIS = 18,
        COIN_MUST = 19,
        TIME_LIMIT = 20,
        SHOT_TYPE = 21,
        SHOT_TYPE_MUST = 22,
        SHOT_TYPE_LIMIT = 23,
        SHOT_TYPE_COUNT = 24,
        SHOT_TYPE_LOWER = 25,
        CHECK_OBJECT_SHOT = 26, // 목표 물체를 기준으로 성공 실패 판정
        SHOT_COUNT = 27,// 샷의 수
        DISTANCE_UPPER = 28,// 샷의 거리 
        DISTANCE_MUST = 29,// 정확히 해당 거리에 가야함
        DISTANCE_SUM = 30,// 샷의 거리의 합
        DISTANCE_COMPARE = 31,// 목적이 있는 샷의 거리
        NO_SKILL_ONE = 32,// 한 번의 샷을 제외하고 스킬을 사용하면 안됨
        COMPLETE_STEP = 33,// 해당 최대 기준 이 Step을 초과했을 때 실패
        PERFECTSHOT_UPPER = 34,// 퍼펙트 샷 횟수
        ITEM_USE = 35,// 아이템을 쓰면 실패
        RESULT_SUM_UPPER = 36,// 각 결과의 합
        RESULT_TYPE_UPPER = 37,// 각 결과 타입
        SKILL_BALL = 38,
        CLUB = 39,
        TUTORIAL = 40,
        WIN = 41,
        LOSE = 42,
        RANK_IN = 43,
        EQUIP = 44,
        /// <summary>
        /// Codes 45 to 97 are unused. These two sit just under MAX at 100, so a new code placed in
        /// the gap changes neither of them nor MAX.
        /// </summary>
        OVER_DOUBLE_PAR = 98,
        SCORE = 99,
        MAX = 100,
    }
}
