namespace Shared
{
	/// <summary>
	/// A store product as the server lists it.
	/// </summary>
	public class ProductInfo
	{
		public string productId = string.Empty;
	}
}
