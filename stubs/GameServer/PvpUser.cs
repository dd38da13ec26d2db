// Plain stand-in for the game's PVP server: an account the login handed out, with what a game costs and pays it.
namespace GameServer
{
	/// <summary>The chat account with what the PVP server needs besides: its money, tees and tournament record are the
	/// player's state's, so what a game charges and pays shows in the later replies and logins; an account made without
	/// one keeps its own. A finished game goes into its lobby state's records.</summary>
	public class PvpUser : ChatUser
	{
		public PlayerState Player = new PlayerState();
		public PvpLobbyState Lobby = new PvpLobbyState();
		public int UserCode;
		public int PrizeMoney { get => Player.golfTournament.prizeMoney; set => Player.golfTournament.prizeMoney = value; }
		public int Plays { get => Player.golfTournament.playcount[0]; set => Player.golfTournament.playcount[0] = value; }
		public int Wins { get => Player.golfTournament.playcount[1]; set => Player.golfTournament.playcount[1] = value; }
		public int Consecutive { get => Player.golfTournament.consecutive[0]; set => Player.golfTournament.consecutive[0] = value; }

		public int Cash { get => Player.cash; set => Player.cash = value; }
		public int Gold { get => Player.gold; set => Player.gold = value; }
		public int Tee { get => Player.teepeg; set => Player.teepeg = value; }

		/// <summary>Each login of the account makes a new session over the same player's state.</summary>
		public override bool SameAccount(ChatUser other) { return other is PvpUser user && user.Player == Player; }
	}
}
