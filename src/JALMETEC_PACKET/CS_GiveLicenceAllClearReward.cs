namespace JALMETEC_PACKET
{
	/// <summary>
	/// Takes the reward for clearing every step of a licence.
	/// </summary>
	public class CS_GiveLicenceAllClearReward : CSPacket
	{
		public int licenceIndex = 0;
	}
}
