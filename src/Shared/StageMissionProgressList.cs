using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The progress of every mission of a step, as the server reports it after each shot.
	/// </summary>
	public class StageMissionProgressList
	{
		public List<StageMissionUnitProgress> missions = new List<StageMissionUnitProgress>();

		/// <summary>Starts the step's missions over, none of them cleared.</summary>
		public void Init(int stepIndex)
		{
			missions.Clear();
			StageStepInfo step = Global_StageTable.Instance.GetStepInfo(stepIndex);
			if (step == null)
				return;
			foreach (StageMissionInfo info in step.mission)
			{
				StageMissionUnitProgress unit = new StageMissionUnitProgress { id = info.index };
				unit.missions.Add(new StageMissionMinUnitProgress { mission = info.mission });
				missions.Add(unit);
			}
		}
	}
}
