namespace Shared
{
	/// <summary>
	/// The kinds of socket server a zone lists.
	/// </summary>
	public enum ServerType
	{
		CHAT = 0,
		PVP = 1,
	}
}
