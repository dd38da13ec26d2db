namespace Shared
{
	/// <summary>
	/// The playable characters.
	/// </summary>
	public enum CharacterCode
	{
		DEFAULT_BOY = 0,
		DEFAULT_GIRL,
	}
}
