/// <summary>
/// The in-game effect prefabs.
/// </summary>
public enum eInGameEffect
{
	EVENT_STRESS,
}
