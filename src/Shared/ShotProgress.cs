namespace Shared
{
	/// <summary>
	/// The shot in progress: where it starts and under which wind (shot_init, shared with the stored game
	/// info), what the player chose and what the server confirmed.
	/// </summary>
	public class ShotProgress
	{
		public ShotInit shot_init = new ShotInit();
		public byte is_shot;
		public float shot_angle;
		public float power_gauge_amount;
		public float timing_value;
		public float hit_value;
		public float decided_shot_distance;
		public byte is_perfect_shot;
		public byte shot_club_number;
		public float landing_area_value;
		public byte shot_result;
		public int picked_random_skill;
	}
}
