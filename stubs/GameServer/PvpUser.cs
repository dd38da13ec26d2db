// Plain stand-in for the game's PVP server: an account the login handed out, with what a game costs and pays it.
namespace GameServer
{
	public class PvpUser
	{
		public string Nick = "";
		public string Key = "";
		public bool Compress;
		public int UserCode;
		public int Cash;
		public int Gold;
		public int Tee;
		public int PrizeMoney;
		public int Plays;
		public int Wins;
		public int Consecutive;
	}
}
