namespace Shared
{
	/// <summary>
	/// The kinds of match.
	/// </summary>
	public enum BattleGameType
	{
		UNKNOWN,
		MATCH,
		SOCIAL,
	}
}
