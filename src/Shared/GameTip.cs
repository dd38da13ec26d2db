namespace Shared
{
	/// <summary>
	/// A tip: localization keys of its category, title and text, and its image name.
	/// </summary>
	public class GameTip
	{
		public string strSubCategoryKey;
		public string strSubTitleKey;
		public string strDescKey;
		public string imgName;
	}
}
