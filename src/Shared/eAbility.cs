namespace Shared
{
	/// <summary>
	/// The player's stats that the shot's landing area is sized by.
	/// </summary>
	public enum eAbility
	{
		NONE,
		POWER,
		CONTROL,
		IMPACT,
	}
}
