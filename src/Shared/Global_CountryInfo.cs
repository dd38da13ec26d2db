namespace Shared
{
	/// <summary>
	/// A country's code and its flag sprite.
	/// </summary>
	public class Global_CountryInfo
	{
		public string countryCode;
		public string countryRes;
	}
}
