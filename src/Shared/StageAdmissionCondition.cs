namespace Shared
{
	/// <summary>
	/// One condition a licence must pass to open on the stage map.
	/// </summary>
	public class StageAdmissionCondition
	{
		public eStageCondition condition;
		public int conditionValue1;
	}
}
