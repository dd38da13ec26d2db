/*
 * Client request looking up earlier user info for one player_id string.
 */
namespace JALMETEC_PACKET
{
	public class CS_QueryPreviousUserInfo : CSPacket
	{
        public string player_id = string.Empty;
	}
}
