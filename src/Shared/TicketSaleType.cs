namespace Shared
{
	/// <summary>
	/// What a ticket sale event makes cheaper.
	/// </summary>
	public enum TicketSaleType
	{
		CHALLENGE = 0,
		TEEPEG,
		ALLITEM,
	}
}
