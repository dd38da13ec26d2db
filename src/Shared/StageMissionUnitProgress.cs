using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The progress of one mission of the step: cleared or not, and each of its conditions.
	/// </summary>
	public class StageMissionUnitProgress
	{
		public int id;
		public bool isClear;
		public List<StageMissionMinUnitProgress> missions = new List<StageMissionMinUnitProgress>();
	}
}
