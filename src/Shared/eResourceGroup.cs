namespace Shared
{
	/// <summary>
	/// Kinds of resources named by file rather than by item index.
	/// </summary>
	public enum eResourceGroup
	{
		CharacterAni,
		Ground,
	}
}
