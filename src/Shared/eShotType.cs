/*
 * Ranks shot quality from NONE to PERFECTSHOT; MAX equals four, the member count before it.
 */
using UnityEngine; 
namespace Shared
{
    public enum eShotType
    {
        NONE,
        NORMALSHOT,
        NICESHOT,
        PERFECTSHOT,

        MAX
    }
}
