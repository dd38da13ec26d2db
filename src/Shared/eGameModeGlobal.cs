namespace Shared
{
	/// <summary>
	/// The kind of game being played.
	/// </summary>
	public enum eGameModeGlobal
	{
		GLOBAL = 0,
		STAGE,
		PVP,
		RANK_BATTLE,
	}
}
