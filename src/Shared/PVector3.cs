namespace Shared
{
	/// <summary>
	/// A position as packets carry it.
	/// </summary>
	public class PVector3
	{
		public float x;
		public float y;
		public float z;
	}
}
