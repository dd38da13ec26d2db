namespace Shared
{
	/// <summary>
	/// A stage event: clearing the step with the goal result gives the item.
	/// </summary>
	public class EventInfoStageClear
	{
		public int m_StepIndex;
		public eHoleResultType m_GoalResult;
		public int m_ItemIndex;
		public int m_ItemQty;
	}
}
