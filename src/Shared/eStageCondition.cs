/*
 * Stage condition kinds; NONE is zero, and MAX is pinned at 99 rather than following on.
 */
using UnityEngine; 
namespace Shared
{
    public enum eStageCondition
    {
        NONE = 0,
        HAVE_LICENCE,
        UPDATE_EXPECTED,
        STEP_CLEAR,
        MAX = 99
    }
}
