namespace Shared
{
	/// <summary>
	/// An event of the game, its type and when it starts.
	/// </summary>
	public class EventInfoBase
	{
		public System.DateTime m_StartTime;
		public eEventType m_EventType;
	}
}
