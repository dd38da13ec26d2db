/*
 * Theme levels: three licence tiers, then BATTLE, with MAX equal to four.
 */
namespace Shared
{
    public enum eThemeLevel
    {
        LICENCE_1,
        LICENCE_2,
        LICENCE_3,
        BATTLE,

        MAX
    }
}
