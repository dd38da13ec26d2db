namespace Shared
{
	/// <summary>
	/// A reward event for clearing a stage step.
	/// </summary>
	public class EventInfoStageClear : EventInfoBase
	{
		public int m_StepIndex;
		public eHoleResultType m_GoalResult;
		public int m_ItemIndex;
		public int m_ItemQty;
	}
}
