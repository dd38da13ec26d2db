namespace Shared
{
	/// <summary>
	/// Only the X and Z of the start position are stored.
	/// </summary>
	public class StageModeCoursePutting
	{
		public int hole_sub_number;
		public byte putting_number;
		public float startPosX;
		public float startPosZ;
		public bool is_consecutively;
	}
}
