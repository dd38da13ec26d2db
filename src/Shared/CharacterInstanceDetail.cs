using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// What the character wears: the club skin and the costume items.
	/// </summary>
	public class CharacterInstanceDetail
	{
		public ItemInstance club_skin_instance;
		public List<ItemInstance> costume_item_list = new List<ItemInstance>();
	}
}
