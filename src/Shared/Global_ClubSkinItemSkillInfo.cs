using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The skills a club skin carries: skill indexes with their name keys, in table order.
	/// </summary>
	public class Global_ClubSkinItemSkillInfo
	{
		public int item_index;
		public List<int> skill_index = new List<int>();
		public List<string> skill_name = new List<string>();
	}
}
