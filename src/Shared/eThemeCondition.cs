/*
 * Theme condition kinds; NONE is explicitly zero, and the rest follow as 1 to 3.
 */
namespace Shared
{
    public enum eThemeCondition
    {
        NONE = 0,
        THEME_CLEAR,
        LICENCE_CLEAR,
        STAR,
    }
}
