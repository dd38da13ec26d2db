namespace Shared
{
	/// <summary>
	/// The start of a shot: the ball's position, the wind, the skill in use and the skills left.
	/// </summary>
	public class ShotInit
	{
		public float start_x;
		public float start_y;
		public float start_z;
		public byte wind_dir;
		public float wind_speed;
		public int used_skill_idx;
		public int remain_skill_count;
		public byte is_autoputt;
		public byte shot_number;

		public void Reset()
		{
			start_x = start_y = start_z = 0f;
			wind_dir = 0;
			wind_speed = 0f;
			used_skill_idx = 0;
			remain_skill_count = 0;
			is_autoputt = 0;
			shot_number = 0;
		}
	}
}
