namespace JALMETEC_PACKET
{
	/// <summary>
	/// A shot: the hole and shot, the lie, the aim, the gauge's power and timing, the club, the landing
	/// area, and where it starts.
	/// </summary>
	public class CS_DoShot : CSPacket
	{
		public byte hole_number;
		public byte shot_number;
		public byte shot_ground;
		public float shot_angle;
		public float power_gauge_amount;
		public float timing_value;
		public float hit_value;
		public float decided_shot_distance;
		public byte is_perfect_shot;
		public byte shot_club_number;
		public float landing_area_value;
		public byte is_autoputt;
		public float start_x;
		public float start_y;
		public float start_z;
		public int skill_item_index;
		public int ball_index;
		public int club_index;
		public long loadingTime;
	}
}
