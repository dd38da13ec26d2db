namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the running tours; it carries no fields of its own.
	/// </summary>
	public class CS_GetTourList : CSPacket
	{
	}
}
