/*
 * Putting states with explicit values 0 to 4, so their numbers survive member reordering.
 */
namespace Shared
{
    public enum eStagePuttingState
    {
        NONE = 0,
        NOT_EXIST = 1,
        EXIST = 2,
        CONTINUE = 3,
        END = 4,
    }
}
