// Plain stand-in for the game's PVP server: an account the login handed out, with what a game costs and pays it.
namespace GameServer
{
	/// <summary>The chat account with what the PVP server needs besides: its money and tees are the player's state's,
	/// so what a game charges shows in the later replies; an account made without one keeps its own. A finished game
	/// goes into its lobby state's records.</summary>
	public class PvpUser : ChatUser
	{
		public PlayerState Player = new PlayerState();
		public PvpLobbyState Lobby = new PvpLobbyState();
		public int UserCode;
		public int PrizeMoney;
		public int Plays;
		public int Wins;
		public int Consecutive;

		public int Cash { get => Player.cash; set => Player.cash = value; }
		public int Gold { get => Player.gold; set => Player.gold = value; }
		public int Tee { get => Player.teepeg; set => Player.teepeg = value; }
	}
}
