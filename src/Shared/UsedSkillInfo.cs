namespace Shared
{
	/// <summary>
	/// A skill used in a game, with the shot it was used on.
	/// </summary>
	public class UsedSkillInfo
	{
		public int play_order;
		public int skill_index;
	}
}
