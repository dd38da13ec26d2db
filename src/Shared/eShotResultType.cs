/*
 * Lists shot outcomes, from ball lies to SUCCESS and FAILED; MAX equals ten, the preceding member
 * count.
 */
namespace Shared
{
    public enum eShotResultType
    {
        FAIRWAY,
        ROUGH,
        BUNKER,
        WATER_HAZARD,
        OB,
        GREEN,
        HOLE_IN,
        STILL_MOVING,
        SUCCESS,
        FAILED,
        MAX
    }
}
