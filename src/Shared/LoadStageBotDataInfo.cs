namespace Shared
{
	/// <summary>
	/// A bot the developer tool asks for in a stage: its place in the order and its data seq.
	/// </summary>
	public class LoadStageBotDataInfo
	{
		public int botOrder;
		public int botSeq;
	}
}
