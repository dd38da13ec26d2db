namespace Shared
{
    public enum eTotalRecordType
    {
        /// <summary>
        /// Round records take 0 to 8, and the STATISTIC counters take 9 (HOLEINONE_COUNT) to 18
        /// (GIVEUP_COUNT). TOTAL_ROUND_COUNT is 19 and MAX is 20. A new member must go before MAX,
        /// and it shifts every value after it.
        /// </summary>
        MAX_SCORE,					// 긴급/라운드 최다 득점
        /// <summary>
        /// This entry and the next record the same margin. This one is used when the margin is
        /// negative, the next when it is positive.
        /// </summary>
        MIN_SHOT_SCORE,				// 긴급/라운드 스코어 2위와 최소타 스코어차 (스코어가 높은 경우 (= -값))
        MIN_SHOT_SCORE_UNDERPAR,	// 긴급/라운드 스코어 2위와 최소타 스코어차 (언더파인 경우 (= +값))
        MAX_TEESHOT_DISTANCE,		// 긴급/라운드 티샷 최장거리
        MAX_APPROACH_DISTANCE,		// 긴급/라운드 온그린 최장거리
        MAX_CHIPIN_DISTANCE,		// 긴급/라운드 칩인 최장거리
        MAX_PUTTING_DISTANCE,		// 긴급/라운드 퍼팅 최장거리
        NICESHOT_COUNT,				// 긴급/라운드 나이스샷 횟수
        MAX_CHAIN_UNDERPAR_COUNT,	// 라운드 연타 최다 횟수
        HOLEINONE_COUNT,            // STATISTIC
        ALBATROSS_COUNT,            // STATISTIC
        EAGLE_COUNT,                // STATISTIC
        BIRDIE_COUNT,               // STATISTIC
        PAR_COUNT,                  // STATISTIC
        BOGEY_COUNT,                // STATISTIC
        DOUBLEBOGEY_COUNT,          // STATISTIC
        TRIPLEBOGEY_COUNT,          // STATISTIC
        OVERTRIPLE_COUNT,           // STATISTIC	4오버 이상
        GIVEUP_COUNT,               // STATISTIC
        TOTAL_ROUND_COUNT,			// 라운드 누적 자수
        MAX,
    }
}
