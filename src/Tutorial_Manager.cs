/// <summary>
/// Whether the tutorial is running.
/// </summary>
public class Tutorial_Manager : Singleton<Tutorial_Manager>
{
	public bool is_tutorial = false;

	/// <summary>The stage step the tutorial is played on.</summary>
	public const int TUTORIAL_STEP_INDEX = 900010;

	/// <summary>
	/// Called by the lobby screens when they open: a cleared tutorial stage ends the tutorial.
	/// </summary>
	public void ProgressCheck_Tutorial()
	{
		Shared.Global_StageStep step = CommonDataCenter.m_GlobalStageModeData.get_step_info( TUTORIAL_STEP_INDEX );
		if ( is_tutorial && step != null && step.isClear )
			is_tutorial = false;
	}
}
