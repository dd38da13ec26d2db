namespace Shared
{
    public enum eTotalHelpCategory
    {
        NONE = 0,
        GAMEPLAY,   // 게임 플레이 관련
        STAT,       // 능력치
        COSTUME,    // 장착류(의상, 클럽...)
        CLUB,       // 클럽 성능
        TERM,       // 용어 설명
        ETC,        // 기타
        FEEDBACK,
        /// <summary>
        /// MAX is 8 counting NONE, so the real categories are 1 through 7.
        /// </summary>
        MAX
    }
}
