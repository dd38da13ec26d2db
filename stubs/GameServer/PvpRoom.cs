// Plain stand-in for the game's PVP server: a room (friendly, or a ranked match) with its seats and, once started, its game.
using System.Collections.Generic;
using System.Linq;
using Shared;

namespace GameServer
{
	public class PvpRoom
	{
		public const int SLOTS = 4;
		public long Id;
		public BattleGameType Type = BattleGameType.SOCIAL;
		public readonly PvpMember[] Slots = new PvpMember[SLOTS];
		public int Master;
		public int Theme = 1;
		public int HoleCount = 3;
		public bool Playing;
		public long GameId;
		public List<int> Maps = new List<int>();
		public GameEnvironment Wind = new GameEnvironment();
		public List<int> Order = new List<int>();

		public IEnumerable<PvpMember> Members => Slots.Where(m => m != null);
		public IEnumerable<PvpMember> Humans => Members.Where(m => m.Bot == null);
		public int SlotOf(Peer peer) => System.Array.FindIndex(Slots, m => m != null && m.Peer == peer);
	}
}
