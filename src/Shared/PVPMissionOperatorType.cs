namespace Shared
{
	/// <summary>
	/// NONE is 0, so a default value means no comparison. The others follow from 1.
	/// </summary>
	public enum PVPMissionOperatorType
	{
		NONE = 0,
		GREATEQ,
		LESSSEQ,
		EQUAL,
	}
}
