namespace Shared
{
	/// <summary>
	/// A playable character and its model.
	/// </summary>
	public class BaseCharacterInfo
	{
		public int character_index;
		public string model_name = string.Empty;
	}
}
