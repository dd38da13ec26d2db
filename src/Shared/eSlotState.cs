/*
 * Slot states numbered 0 to 4; CLOSE is zero and so the default value.
 */
using UnityEngine; 
namespace Shared
{
    public enum eSlotState
    {
        CLOSE = 0,
        INVITE_OPEN,
        OPEN,
        FILL,
        PLAY,
    }
}
