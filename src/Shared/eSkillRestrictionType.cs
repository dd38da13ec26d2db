/*
 * Names skill restriction kinds; NONE is zero, so it is the default for unset fields.
 */
namespace Shared
{
    public enum eSkillRestrictionType
    {
        NONE,
        ON_ROUGH_BUNKER,
        NOT_ON_GREEN,
        CAN_USE_PUTTER,
    }
}
