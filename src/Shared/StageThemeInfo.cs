using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// A stage theme with its art and its licences.
	/// </summary>
	public class StageThemeInfo
	{
		public int index;
		public string name_key;
		public string themeIcon;
		public string themeIcon_lock;
		public string backgroundImg;
		public string img;
		public int posX;
		public int posY;
		public Dictionary<int, StageLicenceInfo> licence = new Dictionary<int, StageLicenceInfo>();
	}
}
