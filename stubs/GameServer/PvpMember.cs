// Plain stand-in for the game's PVP server: a seat of a room, a player's link or a bot, and his game so far.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class PvpMember
	{
		public Peer Peer;
		public long Token;
		public PvpUser User;
		public PVPServer.RoomUserInfo Bot;
		public bool Ready;
		public bool Finished;
		/// <summary>He retired or ran out of time: he loses.</summary>
		public bool GaveUp;
		/// <summary>The strokes and points of each hole he finished, and the strokes on the hole in play.</summary>
		public readonly List<int> Strokes = new List<int>();
		public readonly List<int> Points = new List<int>();
		public int HoleShots;
		public DateTime Started;

		public string Nick => Bot != null ? Bot.nick : User.Nick;
		public int UserCode => Bot != null ? Bot.ucode : User.UserCode;
		public int Holes => Strokes.Count;
	}
}
