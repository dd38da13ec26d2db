using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The shot as the server confirms it: the angle and distance the ball flies, with the shot's values.
	/// </summary>
	public class SC_DoShot : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public float shot_angle;
		public float power_gauge_amount;
		public float timing_value;
		public float hit_value;
		public float decided_shot_distance;
		public byte is_perfect_shot;
		public byte shot_club_number;
		public float landing_area_value;
	}
}
