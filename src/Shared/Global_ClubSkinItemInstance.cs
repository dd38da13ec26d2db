namespace Shared
{
	/// <summary>
	/// An owned club skin.
	/// </summary>
	public class Global_ClubSkinItemInstance : ItemInstance
	{
		/// <summary>
		/// Both lists start empty, never null, on a new instance.
		/// </summary>
		public System.Collections.Generic.List<int> skill_index = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<int> skill_level = new System.Collections.Generic.List<int>();
	}
}
