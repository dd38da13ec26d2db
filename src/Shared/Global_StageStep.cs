using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The player's record of a step he has played.
	/// </summary>
	public class Global_StageStep
	{
		public int index;
		public bool isClear;
		public List<Global_StageMission> missions = new List<Global_StageMission>();

		/// <summary>Adds the missions the record doesn't hold yet.</summary>
		public void AddMissions(List<Global_StageMission> cleared)
		{
			missions.AddRange(cleared.FindAll(m => !missions.Exists(n => n.id == m.id)));
		}
	}
}
