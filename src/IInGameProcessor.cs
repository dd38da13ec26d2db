/// <summary>
/// What leaves the game in the modes that hand the exit on (PVP, the global mode).
/// </summary>
public interface IInGameProcessor
{
	void ExitGame(string nextScene, int result);
}
