namespace Shared
{
	/// <summary>
	/// What the raw text of a reply is, before it is decoded. The names double as localization
	/// keys.
	/// </summary>
	public enum WWWResponseResultType
	{
		RESPONSE_VALID = 0,
		RESPONSE_EMPTY,
		RESPONSE_NOT_PACKET,
	}
}
