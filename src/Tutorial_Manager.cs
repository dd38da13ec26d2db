/// <summary>
/// Whether the tutorial is running.
/// </summary>
public class Tutorial_Manager : Singleton<Tutorial_Manager>
{
	public bool is_tutorial = false;

	/// <summary>The tutorial running, once one is started.</summary>
	public eTutorialState_Global tutorial_state;

	public void Start_Tutorial(eTutorialState_Global state)
	{
		tutorial_state = state;
		is_tutorial = true;
	}
}
