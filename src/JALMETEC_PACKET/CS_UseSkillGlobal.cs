namespace JALMETEC_PACKET
{
	/// <summary>
	/// The use of an active skill on the shot to come: the skill, the lie and the club in hand.
	/// </summary>
	public class CS_UseSkillGlobal : CSPacket
	{
		public int skillIndex;
		public Shared.eShotResultType currentGround;
		public Shared.eClubDetailType clubType;
	}
}
