/// <summary>
/// The states of the stage map's start, in the order it goes through them.
/// </summary>
public enum eStageGlobalState
{
	NONE = 0,
	INIT_MAIN,
	SHOW_TUTORIAL,
	SHOW_STORY_ENTER,
	SHOW_STORY_WAIT,
	GET_LICENSE_ENTER,
	GET_LICENSE_WAIT,
	HOLE_OPEN_EFFECT,
	CHECK_NEW_ITEM,
	CHECK_NEW_MAIL_ENTER,
	CHECK_NEW_MAIL_WAIT,
	MAX,
}
