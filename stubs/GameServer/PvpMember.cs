// Plain stand-in for the game's PVP server: a seat of a room, a player's link or a bot, and his game so far.
using System;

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
		public int Score;
		public int Shots;
		public int Holes;
		public DateTime Started;

		public string Nick => Bot != null ? Bot.nick : User.Nick;
		public int UserCode => Bot != null ? Bot.ucode : User.UserCode;
	}
}
