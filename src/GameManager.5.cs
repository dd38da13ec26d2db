/// <summary>
/// The part of the in-game manager that the rest of the game reaches it by.
/// </summary>
public partial class GameManager
{
	public static GameManager instance = null;

	public InGameUIGlobal InGameUI = null;

	public static InGameUIGlobal GetInGameUI()
	{
		return InGameUIGlobal.instance;
	}
}
