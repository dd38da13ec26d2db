namespace Shared
{
	/// <summary>
	/// A country: its flag sprite.
	/// </summary>
	public class Global_CountryInfo
	{
		public string countryCode;
		public string countryRes;
	}
}
