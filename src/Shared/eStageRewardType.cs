/*
 * Stage reward kinds, numbered implicitly from zero, so GOLD is the default value.
 */
namespace Shared
{
    public enum eStageRewardType
    {
        GOLD,
        TROPHY,
        BALL,
    }
}
