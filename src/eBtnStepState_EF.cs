/// <summary>
/// The one-shot effect a step button plays when it is shown.
/// </summary>
public enum eBtnStepState_EF
{
	NONE,
	COMPLETE,
	LOCKOPEN,
}
