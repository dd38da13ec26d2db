namespace Shared
{
    /// <summary>
    /// Values start at 0, while the comments number the steps from 1. TUTORIAL_HOLE_INFO is 0 but
    /// labelled 1, and every step sits one below its label. Inserting a step shifts all later ones.
    /// </summary>
    public enum eTutorial
    {
        TUTORIAL_HOLE_INFO,		// 1	타수,잔여거리
        TUTORIAL_HOLECUP_POS,	// 2	홀컵 조준
        TUTORIAL_LANDING_POS,	// 3	랜딩 조준
        TUTORIAL_SHOT_READY,	// 4	샷 준비
        TUTORIAL_SHOT,			// 5	샷
        TUTORIAL_NICE_SHOT,		// 6	나이스 샷
        TUTORIAL_WIND,			// 7	바람
        TUTORIAL_PUTTING,		// 8	퍼팅
        TUTORIAL_LUCKY,			// 9	럭키
        TUTORIAL_MAP,			// 10	맵
        TUTORIAL_MAP_ZOOM,		// 11	맵 줌
        TUTORIAL_MAP_ROTATE,	// 12	맵 회전
        TUTORIAL_ROTATE,		// 13	카메라 회전
        TUTORIAL_ITEM_SLOT,		// 14	아이템슬롯
        TUTORIAL_CLUB_SELECT,	// 15	클럽선택
        TUTORIAL_SKILL,			// 16	스킬
        TUTORIAL_RESULT_FAIRWAY,// 17	공 멈춤	페어웨이
        TUTORIAL_RESULT_GREEN,	// 18	공 멈춤	그린
        TUTORIAL_RESULT_ROUGH,	// 19	공 멈춤	러프
        TUTORIAL_RESULT_BUNKER,	// 20	공 멈춤	벙커
        TUTORIAL_RESULT_WATER_HAZARD,	// 21	공 멈춤	해저드
        TUTORIAL_RESULT_OB,		// 22	공 멈춤	OB
        TUTORIAL_HRESULT_HOLEINONE,	// 23	홀 종료	홀인원
        TUTORIAL_HRESULT_ALBATROSS,	// 24	홀 종료	알바트로스
        TUTORIAL_HRESULT_EAGLE,	// 25	홀 종료	이글
        TUTORIAL_HRESULT_BIRDIE,// 26	홀 종료	버디
        TUTORIAL_HRESULT_PAR,	// 27	홀 종료	파
        TUTORIAL_HRESULT_BOGEY,	// 28	홀 종료	보기
        TUTORIAL_HRESULT_DBOGEY,// 29	홀 종료	더블보기
        TUTORIAL_HRESULT_TBOGEY,// 30	홀 종료	트리플보기
        /// <summary>
        /// P4 covers exactly four over. P5 covers five or more and is the last hole-result step.
        /// </summary>
        TUTORIAL_HRESULT_P4,		// 31	홀 종료	+4
        TUTORIAL_HRESULT_P5,		// 32	홀 종료	+5오버(마지막)
        TUTORIAL_HRESULT_GIVEUP,	// 33	홀 종료	기권
        TUTORIAL_TEESHOT1,		// 34	1홀 티샷
        TUTORIAL_TEESHOT2,		// 35	1홀 티샷
        TUTORIAL_TEESHOT3,		// 36	1홀 티샷
        TUTORIAL_TEESHOT4,		// 37	1홀 티샷
        TUTORIAL_MINIMAP,		// 38	미니맵


        /// <summary>
        /// MAX is 38, the number of steps.
        /// </summary>
        MAX,
    }
}
