namespace JALMETEC_PACKET
{
	/// <summary>
	/// Asks for the reward of a finished PVP match.
	/// </summary>
	public class CS_GetBattleReward : CSPacket
	{
		public long seqGameID;
	}
}
