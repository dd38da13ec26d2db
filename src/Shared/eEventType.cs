namespace Shared
{
	/// <summary>
	/// The kinds of event the game runs.
	/// </summary>
	public enum eEventType
	{
		NONE = 0,
		EVENT_FACEBOOK_AUTHENTY,
	}
}
