using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// A licence of a theme: its node on the stage map, its admission conditions and its steps.
	/// </summary>
	public class StageLicenceInfo
	{
		public int index;
		public byte isStage;
		public string license_img;
		public int pos_x;
		public int pos_y;
		public byte difficulty;
		public float diff_x;
		public float diff_y;
		public byte show_type;
		public int infiniteMissionIndex;
		public List<StageAdmissionCondition> condition = new List<StageAdmissionCondition>();
		public Dictionary<int, StageStepInfo> step = new Dictionary<int, StageStepInfo>();
	}
}
