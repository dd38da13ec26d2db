namespace Shared
{
	/// <summary>
	/// NONE is 0, so an unset level reads as NONE.
	/// </summary>
	public enum eGreenLevel
	{
		NONE = 0,
		EASY,
		NORMAL,
		HARD,
	}
}
