using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// A hole of Global_Map.txt, with what it copies from its constant row and its option row.
	/// </summary>
	public class GlobalMapInfo
	{
		public int index;
		public int constantIndex;
		public int themeCode;
		public byte par;
		public int distance;
		public string modelName;
		public string minimapImg;
		public string greenMapImg;
		public int teeshotX;
		public int teeshotY;
		public int holeX;
		public int holeY;
		public int greenMapHoleX;
		public int greenMapHoleY;
		public float centerX;
		public float centerZ;
		public float radius;
		public GlobalMapOptionInfo option;

		/// <summary>
		/// Both stay null until something fills them. Neither initializer sets them.
		/// </summary>
		public Dictionary<int, StageModeCoursePutting> puttingInfo = null;
		public Dictionary<int, StageModeCourseStepBy> stepByInfo = null;

		public void InitializeConstantData(GlobalMapConstantInfo meta)
		{
			// The constant row's index goes to constantIndex, so index stays this hole's own
			// index.
			constantIndex = meta.index;
			themeCode = meta.themeCode;
			par = meta.par;
			distance = meta.distance;
			modelName = meta.modelName;
			minimapImg = meta.minimapImg;
			greenMapImg = meta.greenMapImg;
			teeshotX = meta.teeshotX;
			teeshotY = meta.teeshotY;
			holeX = meta.holeX;
			holeY = meta.holeY;
			greenMapHoleX = meta.greenMapHoleX;
			greenMapHoleY = meta.greenMapHoleY;
			centerX = meta.centerX;
			centerZ = meta.centerZ;
			radius = meta.radius;
		}

		/// <summary>
		/// Only stores the option row. None of its values are copied into the fields above.
		/// </summary>
		public void InitializeOptionData(GlobalMapOptionInfo optionInfo)
		{
			option = optionInfo;
		}
	}
}
