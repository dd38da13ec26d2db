namespace Shared
{
	/// <summary>
	/// The rules a game is played under.
	/// </summary>
	public enum eGameMode
	{
		StageModeGame = 0,
	}
}
