/// <summary>
/// The messages the in-game UI sends to GameManager; each value indexes GameManager's message table.
/// </summary>
public enum InGameMessage
{
	ON_PRESS_BTN_ROTATE_LEFT,
	ON_RELEASE_BTN_ROTATE_LEFT,
	ON_PRESS_BTN_ROTATE_RIGHT,
	ON_RELEASE_BTN_ROTATE_RIGHT,
	ON_BTN_SHOT_CANCEL,
	ON_ITEM_OR_SKILL_USED,
	MAX,
}
