namespace Shared
{
	/// <summary>
	/// A player of a room (or a bot of a training game): his shots and score summed.
	/// </summary>
	public class RoomUserInfo
	{
		public int slot;
		public string nickname;
		public int sumshotcount;
		public int sumscore;
	}
}
