using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// An owned club skin with the levels of its skills.
	/// </summary>
	public class Global_ClubSkinItemInstance : ItemInstance
	{
		public List<int> skill_index = new List<int>();
		public List<int> skill_level = new List<int>();
	}
}
