namespace Shared
{
	/// <summary>
	/// The lie a shot is played from.
	/// </summary>
	public enum eShotLandType
	{
		TEESHOT,
		FAIRWAY,
		ROUGH,
		BUNKER,
		GREEN,
	}
}
