namespace Shared
{
	/// <summary>
	/// Only the X and Z of the start position are stored.
	/// </summary>
	public class StageModeCourseStepBy
	{
		public byte step_number;
		public float startPosX;
		public float startPosZ;
	}
}
