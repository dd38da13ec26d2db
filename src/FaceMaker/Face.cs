namespace FaceMaker
{
	/// <summary>
	/// The character's facial expressions.
	/// </summary>
	public enum Face
	{
		NORMAL = 0,
		SMILE,
	}
}
