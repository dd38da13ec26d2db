namespace Shared
{
	/// <summary>
	/// One row of Global_MapConstantData.txt: the fixed data of a hole.
	/// </summary>
	public class GlobalMapConstantInfo
	{
		public int index;
		public int themeCode;
		public byte par;
		public string modelName;
		public string minimapImg;
		public int teeshotX;
		public int teeshotY;
		public int holeX;
		public int holeY;
		public int skyBox;
		public string greenMapImg;
		public int greenMapHoleX;
		public int greenMapHoleY;
		public byte greenMapPower;
		public int distance;
		public eFieldLevel fieldLevel;
		public float centerX;
		public float centerZ;
		public float radius;
		public eGreenLevel descPvpGreenLv;
	}
}
