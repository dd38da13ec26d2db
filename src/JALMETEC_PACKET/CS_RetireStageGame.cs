namespace JALMETEC_PACKET
{
	/// <summary>
	/// The player gives the stage game up.
	/// </summary>
	public class CS_RetireStageGame : CSPacket
	{
		public int game_idx;
	}
}
