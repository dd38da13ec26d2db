using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// Where a shot came to rest, its lie and the coins it took.
	/// </summary>
	public class CS_StageShotResult : CSPacket
	{
		public byte hole_number;
		public byte shot_number;
		public byte shot_result;
		public float end_x;
		public float end_y;
		public float end_z;
		public List<int> eat_coins = new List<int>();
		public byte is_cheat;
		public int game_idx;
		public int par;
	}
}
