namespace Shared
{
	/// <summary>
	/// A ranked player: rank, nickname, country and the value ranked on.
	/// </summary>
	public class Global_RankData
	{
		public int rank;
		public string nickName;
		public string countryCode;
		public long rankValue;
	}
}
