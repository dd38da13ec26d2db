/// <summary>
/// Whether the tutorial is running.
/// </summary>
public class Tutorial_Manager : Singleton<Tutorial_Manager>
{
	public bool is_tutorial = false;
}
