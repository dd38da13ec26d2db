using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The player's records of the licences of one theme.
	/// </summary>
	public class Global_StageTheme
	{
		public int index;
		public Dictionary<int, Global_StageLicence> licences = new Dictionary<int, Global_StageLicence>();
	}
}
