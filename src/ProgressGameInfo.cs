/// <summary>
/// The game in progress: how its next shot starts.
/// </summary>
public class ProgressGameInfo
{
	public ShotInit shot_init = new ShotInit();
}
