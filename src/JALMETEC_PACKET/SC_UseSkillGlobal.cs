using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The skill's use accepted (or refused): the skills the player may still use in this game.
	/// </summary>
	public class SC_UseSkillGlobal : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public int usableSkillCount;
	}
}
