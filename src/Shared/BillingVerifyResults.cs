using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The store receipts the server checked, and those it found paid.
	/// </summary>
	public class BillingVerifyResults
	{
		public List<string> verifiedTransactionIds = new List<string>();
		public List<string> failedTransactionIds = new List<string>();
	}
}
