using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The course of a stage step: the maps of its holes in play order.
	/// </summary>
	public class StageStepBaseInfo
	{
		public List<int> map = new List<int>();
		public int vsMode;
	}
}
