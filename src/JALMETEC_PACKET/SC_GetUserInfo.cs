using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The player's data: nickname, experience and tournament record, money, gems and tee pegs, the character and what
	/// it wears, the stage progress and the number of games played.
	/// </summary>
	public class SC_GetUserInfo : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public UserInfo user_info = new UserInfo();
		public int gold;
		public short cash;
		public int teepeg;
		public CharacterInstance character = new CharacterInstance();
		public CharacterCustomize customize = new CharacterCustomize();
		/// <summary>The stars and licences won; the steps cleared (each with its cleared missions) and the licences whose all-clear
		/// reward was taken are listed apart.</summary>
		public GlobalStageModeData stage = new GlobalStageModeData();
		public System.Collections.Generic.List<Global_StageStep> clearedSteps = new System.Collections.Generic.List<Global_StageStep>();
		public System.Collections.Generic.List<int> allClearRewards = new System.Collections.Generic.List<int>();
		public int playCount;
	}
}
