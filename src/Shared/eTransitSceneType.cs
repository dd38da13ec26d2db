using UnityEngine; 
namespace Shared
{
    /// <summary>
    /// 씬전환을 위한 이벤트의 종류 입니다.
    /// </summary>
    public enum eTransitSceneType
    {
        NONE = 0,
        GO_ON_PROMODE,
        GO_ON_AMAMODE,
        GO_ON_STAGEMODE,
        GO_ON_PVPMODE,
        /// <summary>
        /// The value jumps to 11, leaving 5 through 10 unused. CHARACTER_CREATE is 12,
        /// MAIN_TUTORIAL 13 and MAX 14.
        /// </summary>
        MAIN_LOBBY = 11,
        CHARACTER_CREATE,
        MAIN_TUTORIAL,
        MAX
    }
}
