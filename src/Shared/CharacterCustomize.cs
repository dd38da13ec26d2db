namespace Shared
{
	/// <summary>
	/// The player's choice of character.
	/// </summary>
	public class CharacterCustomize
	{
		public CharacterCode char_cd;
	}
}
