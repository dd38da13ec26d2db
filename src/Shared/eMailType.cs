namespace Shared
{
	/// <summary>
	/// The kinds of mail; the values index the row backgrounds and icons.
	/// </summary>
	public enum eMailType
	{
		NOTICE = 0,
		GIFTBOX,
		SOCIAL,
		RANDOMBOX,
	}
}
