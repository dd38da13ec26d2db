namespace PVPServer
{
	/// <summary>
	/// Why a room was left.
	/// </summary>
	public enum PVPLeaveRoomType
	{
		ExplicitReq = 0,
		CreateRoomButFailed,
		JoinRoomButFailed,
	}
}
