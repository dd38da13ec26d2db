using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// A stage step: its description key, play token cost, missions and course.
	/// </summary>
	public class StageStepInfo
	{
		public int index;
		public string desc;
		public int playToken;
		public bool isTutorial;
		public List<StageMissionInfo> mission = new List<StageMissionInfo>();
		public StageStepBaseInfo baseInfo = new StageStepBaseInfo();
	}
}
