using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The countries by their lower-case code, with their flags (the flag sprite is named after the code).
	/// </summary>
	public class Global_CountryInfoTable : ThreadSafeSingleton<Global_CountryInfoTable>
	{
		readonly Dictionary<string, Global_CountryInfo> m_countries = new Dictionary<string, Global_CountryInfo>();

		public Global_CountryInfoTable()
		{
			foreach (string code in new[] { "kr", "us", "jp", "cn", "gb", "de", "fr" })
				m_countries[code] = new Global_CountryInfo { countryCode = code, countryRes = "flag_" + code };
		}

		public Global_CountryInfo GetInfo(string code)
		{
			Global_CountryInfo info;
			return m_countries.TryGetValue(code, out info) ? info : null;
		}
	}
}
