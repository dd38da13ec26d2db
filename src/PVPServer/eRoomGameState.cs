namespace PVPServer
{
	/// <summary>
	/// Where a room's game is: players getting ready, or playing.
	/// </summary>
	public enum eRoomGameState
	{
		READY = 0,
		GAME,
	}
}
