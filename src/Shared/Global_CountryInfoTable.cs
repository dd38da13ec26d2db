namespace Shared
{
	/// <summary>
	/// The countries' flags by lower-case country code.
	/// </summary>
	public class Global_CountryInfoTable : DataRowTable<Global_CountryInfoTable, Global_CountryInfo>
	{
		protected override string FileName { get { return "Global_CountryInfo.txt"; } }

		protected override Global_CountryInfo ReadRow(string[] split)
		{
			Global_CountryInfo info = new Global_CountryInfo();
			info.countryCode = split[1];
			info.countryRes = split[2];
			return info;
		}

		/// <summary>Null for an unknown country.</summary>
		public Global_CountryInfo GetInfo(string countryCode)
		{
			return rows.Find(info => info.countryCode == countryCode);
		}
	}
}
