namespace PVPServer
{
	/// <summary>
	/// The kinds of operator notice: a player finished a hole, or a service check is coming.
	/// </summary>
	public enum IngameNotifyType
	{
		FINISH_HOLE = 0,
		SERVICE_CHECK,
	}
}
