/*
 * Stage score measures numbered from zero; reordering members would change their numeric values.
 */
namespace Shared
{
    public enum eStageScore
    {
        SHOT_COUNT,
        POINT,
        DRIVE_DISTANCE,
        FAIRWAY_COUNT,
        GREEN_COUNT,
        PUTTING_COUNT,
        PERFECT_COUNT,
    }
}
