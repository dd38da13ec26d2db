namespace Shared
{
	/// <summary>
	/// An event of the game and when it starts.
	/// </summary>
	public class EventInfoBase
	{
		public System.DateTime m_StartTime;
	}
}
