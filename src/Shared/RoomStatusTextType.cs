namespace Shared
{
	/// <summary>
	/// A friendly room member's state, shown by its name.
	/// </summary>
	public enum RoomStatusTextType
	{
		MASTER = 0,
		WAITING,
		READY,
		INVITING,
	}
}
