namespace Shared
{
    public enum eTicketType
    {
        /// <summary>
        /// UNDEFINED at 0 keeps an unset ticket apart from the real types.
        /// </summary>
        UNDEFINED,
        CADDIE_NORMAL,      // 병아리
        CADDIE_SPECIAL,     // 일반 캐디 뽑기권
    }
}
