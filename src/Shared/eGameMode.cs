namespace Shared
{
	/// <summary>
	/// The kinds of game.
	/// </summary>
	public enum eGameMode
	{
		AmaModeGame,
		ProModeGame,
		StageModeGame,
		PvpModeGame,
	}
}
