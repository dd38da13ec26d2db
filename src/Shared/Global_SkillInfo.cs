namespace Shared
{
	/// <summary>
	/// One level of an active skill: when it may be used, the bonus it gives, its icon and name.
	/// </summary>
	public class Global_SkillInfo
	{
		public int skill_index;
		public int skill_lv;
		public int condition;
		public int option_cd;
		public float option_value;
		public string skill_icon;
		public string skill_name;
	}
}
