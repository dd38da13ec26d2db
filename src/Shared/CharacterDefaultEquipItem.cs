namespace Shared
{
	/// <summary>
	/// The item a character wears in a slot when nothing else is put there.
	/// </summary>
	public class CharacterDefaultEquipItem
	{
		public int characterIndex;
		public eEquipType equipType;
		public int itemIndex;
	}
}
