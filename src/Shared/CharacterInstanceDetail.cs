using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// What the character wears: the club skin and the costume items.
	/// </summary>
	public class CharacterInstanceDetail
	{
		public Global_ClubSkinItemInstance club_skin_instance;
		public ItemInstance ball_instance = new ItemInstance();
		public ItemInstance base_club_instance = new ItemInstance();
		public List<ItemInstance> costume_item_list = new List<ItemInstance>();
	}
}
