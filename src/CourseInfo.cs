using System.Collections.Generic;
using Shared;

/// <summary>
/// The holes of the course being played, in order (numbered from 1), with their par.
/// </summary>
public class CourseInfo
{
	public class HoleInfo
	{
		public int Par;
	}

	readonly List<HoleInfo> m_holes = new List<HoleInfo>();

	public CourseInfo(List<int> mapIndices)
	{
		foreach (int map in mapIndices)
			m_holes.Add(new HoleInfo { Par = Global_MapTable.GetGlobalMapInfo(map).par });
	}

	public HoleInfo GetHoleInfo(int holeNumber)
	{
		return holeNumber >= 1 && holeNumber <= m_holes.Count ? m_holes[holeNumber - 1] : new HoleInfo();
	}
}
