namespace Shared
{
	/// <summary>
	/// A reward event for clearing a stage step.
	/// </summary>
	public class EventInfoStageClear : EventInfoBase
	{
		public int m_StepIndex;
	}
}
