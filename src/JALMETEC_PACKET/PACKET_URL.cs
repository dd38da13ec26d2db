namespace JALMETEC_PACKET
{
	/// <summary>
	/// Pages of the requests whose address the rest of the code does not write, after
	/// GameServerInfo.ServerAddress. The servers stand-in reads the same names.
	/// </summary>
	public static class PACKET_URL
	{
		public const string AUTHENTIFICATION = "ACCOUNT/Authentification.aspx";
		public const string LOGIN = "ACCOUNT/Login.aspx";
		public const string GET_USER_INFO = "ACCOUNT/GetUserInfo.aspx";
		public const string STAGE_SHOT_RESULT = "GAME/StageShotResult.aspx";
		public const string END_STAGE_GAME = "GAME/EndStageGame.aspx";
		public const string RETIRE_STAGE_GAME = "GAME/RetireStageGame.aspx";
		public const string LOGOUT = "ACCOUNT/Logout.aspx";
		public const string SECURITY_CHECK = "ACCOUNT/SecurityCheck.aspx";
		public const string QUERY_PREVIOUS_USER_INFO = "ACCOUNT/QueryPreviousUserInfo.aspx";
		public const string SET_REGISTERED_USER = "ACCOUNT/SetRegisteredUser.aspx";
		public const string NOTICE_LIST = "SYSTEM/NoticeList.aspx";
		public const string BILLING_INITIALIZE = "BILLING/BillingInitialize.aspx";
		public const string BILLING_VERIFY = "BILLING/BillingVerify.aspx";
		public const string GET_BATTLE_REWARD = "RECORD/GetBattleReward.aspx";
	}
}
