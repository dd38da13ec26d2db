namespace Shared
{
	/// <summary>
	/// One condition of a stage mission: its code and arguments.
	/// </summary>
	public class StageMission
	{
		public eStageMissionCode missionCode;
		public int arg1;
		public int arg2;
		public int arg3;
	}
}
