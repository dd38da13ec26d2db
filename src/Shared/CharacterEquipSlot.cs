namespace Shared
{
	/// <summary>
	/// One equipment slot of a character: the item's table index (0 when empty) and its sequence
	/// number.
	/// </summary>
	public class CharacterEquipSlot
	{
		public int index;
		public long seq;
	}
}
