namespace Shared
{
	/// <summary>
	/// A character and what it has equipped, slot by slot.
	/// </summary>
	public class CharacterInstance
	{
		/// <summary>
		/// Every slot gets its own instance here, so no slot is null on a new CharacterInstance.
		/// </summary>
		public CharacterEquipSlot character = new CharacterEquipSlot();
		public CharacterEquipSlot skin = new CharacterEquipSlot();
		public CharacterEquipSlot body = new CharacterEquipSlot();
		public CharacterEquipSlot face = new CharacterEquipSlot();
		public CharacterEquipSlot head = new CharacterEquipSlot();
		public CharacterEquipSlot cloth_up = new CharacterEquipSlot();
		public CharacterEquipSlot cloth_down = new CharacterEquipSlot();
		public CharacterEquipSlot hand = new CharacterEquipSlot();
		public CharacterEquipSlot foot = new CharacterEquipSlot();
		public CharacterEquipSlot club_skin = new CharacterEquipSlot();
	}
}
