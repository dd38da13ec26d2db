using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The player's record of a licence he has entered: its steps, how far he got (the number of
	/// open steps) and whether its all-clear reward was taken.
	/// </summary>
	public class Global_StageLicence
	{
		public int index;
		public byte progress;
		public bool isReceiveAllClearReward;
		public Dictionary<int, Global_StageStep> steps = new Dictionary<int, Global_StageStep>();
	}
}
