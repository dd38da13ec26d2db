namespace Shared
{
	/// <summary>
	/// One row of Global_MapOptionData.txt: where a hole starts and its mission.
	/// </summary>
	public class GlobalMapOptionInfo
	{
		public int index;
		public float startX;
		public float startY;
		public eStageMissionCode missionCode;
		public byte excludeBattleMap;
		public byte introSkip;
	}
}
