using UnityEngine; 
namespace Shared
{
    // 투어에서 보여질 봇의 수
    public enum eTourBotCount
    {
        ONE = 1,
        THREE = 3,
        /// <summary>
        /// MAX follows THREE, so it is 4. It is not a bot count.
        /// </summary>
        MAX,
    }
}
