namespace Shared
{
	/// <summary>
	/// The mailbox tabs; the values index the tab buttons and new markers.
	/// </summary>
	public enum eMailCategory
	{
		PICK_TICKET = 0,
		TEE,
		GIFT,
		NOTICE,
	}
}
