namespace PVPServer
{
	/// <summary>
	/// A player of a game room: a person or a bot.
	/// </summary>
	public class RoomUserInfo
	{
		public string nick;
		public bool bot;
		public int sumshotcount;
		public int sumscore;
	}
}
