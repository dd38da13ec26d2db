namespace Shared
{
	/// <summary>
	/// The active skills whose use adds an ability bonus; each value is the skill's index in the skill table.
	/// </summary>
	public enum eActiveSkill
	{
		SAFETY = 501,
		WIND = 502,
		RCURVE = 503,
		LCURVE = 504,
		POWER = 505,
		SHOTZONEINC = 508,
		SLOWGAUGE = 509,
		GUIDEINC = 510,
		AREADEC = 511,
	}
}
