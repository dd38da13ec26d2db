using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The purchases the server has given out to the player.
	/// </summary>
	public class BillingConsumeResults
	{
		public List<string> consumedTransactionIds = new List<string>();
	}
}
