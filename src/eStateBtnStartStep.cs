/// <summary>
/// Whether the start button of the step panel can start the selected step.
/// </summary>
public enum eStateBtnStartStep
{
	LOCK,
	OPEN,
}
