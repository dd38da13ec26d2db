namespace Shared
{
	/// <summary>
	/// A sale of tickets of one kind until its end time; the price kept is m_SalePercent of the full one.
	/// </summary>
	public class EventInfoTicketSale : EventInfoBase
	{
		public TicketSaleType m_SaleType;
		public System.DateTime m_EndTime;
		public int m_SalePercent;
	}
}
