namespace Shared
{
	/// <summary>
	/// Operand names of a PVP mission formula; a formula is uppercased before it is parsed.
	/// </summary>
	public enum PVPMissionOperandType
	{
		MODE = 0,
		HOLE,
		RANK,
		RESULT,
		SHOTBONUS,
		DIST,
	}
}
