/*
 * Client request for the notice list; it adds no fields beyond CSPacket.
 */
namespace JALMETEC_PACKET
{
	public class CS_NoticeList : CSPacket
	{
	}
}
