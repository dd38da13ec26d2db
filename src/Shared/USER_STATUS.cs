namespace Shared
{
	/// <summary>
	/// Where a friend is for an invitation: offline, in the lobby, or already invited.
	/// </summary>
	public enum USER_STATUS
	{
		US_NONE = 0,
		US_LOBBY,
		US_INVITE,
	}
}
