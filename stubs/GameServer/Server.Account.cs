// Plain stand-in for the game's servers: the account, notice, billing and test mail requests of the login.
using System;
using System.Linq;
using JALMETEC_PACKET;
using Shared;

namespace GameServer
{
	public partial class Server
	{
		static readonly Random s_random = new Random();

		void HandleAccount()
		{
			Handle<CS_Authentification>(PACKET_URL.AUTHENTIFICATION, r => new SC_Authentification(r.packet_sequence) { error_info = Error(r.fenretoPlayerID == Player.playerID ? eErrorCode.SUCCESS : eErrorCode.ERR_NOTEXIST_USERCODE) });
			Handle<CS_Login>(PACKET_URL.LOGIN, Login);
			Handle<CS_GetUserInfo>(PACKET_URL.GET_USER_INFO, r => new SC_GetUserInfo
			{
				user_info = new UserInfo { gameNick = Player.gameNick, exp = Player.exp, golfTournament = Player.golfTournament },
				gold = Player.gold,
				cash = (short)Player.cash,
				teepeg = Player.teepeg,
				character = Player.character,
				customize = Player.customize,
				stage = new GlobalStageModeData { aquired_star = Player.star, aquired_license = Player.clearedSteps
					.GroupBy(step => GlobalStageModeData.transfer_gameidx(step.index, GlobalStageModeData.StageGameDigit.LICENSE))
					.Count(steps => steps.Count() == Global_StageTable.Instance.GetLicenceInfo(steps.Key).step.Count) },
				clearedSteps = Player.clearedSteps,
				allClearRewards = Player.allClearRewards,
				playCount = Player.playCount,
			});
			Handle<CS_Logout>(PACKET_URL.LOGOUT, r => { EndSession(); return new SC_Logout(r.packet_sequence); });
			Handle<CS_NoticeList>(PACKET_URL.NOTICE_LIST, r => new SC_NoticeList(r.packet_sequence) { notices = Player.notices });
			Handle<CS_QueryPreviousUserInfo>(PACKET_URL.QUERY_PREVIOUS_USER_INFO, r => r.player_id == Player.playerID
				? new SC_QueryPreviousUserInfo(r.packet_sequence) { nickname = Player.gameNick, level = Player.level }
				: new SC_QueryPreviousUserInfo(r.packet_sequence) { error_info = Error(eErrorCode.ERR_NOTEXIST_USERCODE) });
			Handle<CS_SetRegisteredUser>(PACKET_URL.SET_REGISTERED_USER, r => { Player.isGuest = r.isGuest; return new SC_SetRegisteredUser(r.packet_sequence); });
			Handle<CS_SecurityCheck>(PACKET_URL.SECURITY_CHECK, r => new SC_SecurityCheck(r.packet_sequence)
				{ error_info = Error(string.IsNullOrEmpty(Player.apkHashCode) == false && r.apkHashCode == Player.apkHashCode ? eErrorCode.SUCCESS : eErrorCode.ERR_WRONG_PARAMS) });
			Handle<CS_BillingInitialize>(PACKET_URL.BILLING_INITIALIZE, r => new SC_BillingInitialize(r.packet_sequence) { productId = r.m_ItemId, transactionId = Guid.NewGuid().ToString("N") });
			// No store can be asked here, so no purchase is ever found paid.
			Handle<CS_BillingVerify>(PACKET_URL.BILLING_VERIFY, r => new SC_BillingVerify(r.packet_sequence) { gold = Player.gold, error_info = Error(eErrorCode.ERR_BILLING_VERIFY_FAILED), billingVerifyResults = { failedTransactionIds = { r.purchases } } });
		}

		SCPacket Login(CS_Login r)
		{
			if (r.fenretoPlayerID != Player.playerID)
				return new SC_Login(r.packet_sequence) { error_info = Error(eErrorCode.ERR_NOTEXIST_USERCODE) };
			if (Player.restrictReasonCD != 0)
				return new SC_Login(r.packet_sequence) { accountStatus = AccountStatCode.RESTRICTED, restrictReasonCD = Player.restrictReasonCD, restrictedExpireTime = Player.restrictedExpireTime };
			EndSession();
			Player.accessToken = s_random.NextInt64(1, long.MaxValue);
			Player.sharedNode = 1;
			Player.asy = Guid.NewGuid().ToString("N");
			var user = new PvpUser { Nick = Player.gameNick, Key = Player.asy, Compress = Player.compress, UserCode = Player.userCode, Player = Player, Lobby = Lobby };
			Chat.Users[Player.accessToken] = user;
			PvpService.Users[Player.accessToken] = user;
			return new SC_Login(r.packet_sequence)
			{
				userCode = Player.userCode,
				accountStatus = string.IsNullOrEmpty(Player.gameNick) ? AccountStatCode.NEW_ACCOUNT : AccountStatCode.NORMAL,
				accessToken = Player.accessToken,
				sharedNode = Player.sharedNode,
				compressCD = (byte)(Player.compress ? 1 : 0),
				isGuest = Player.isGuest,
				asy = Player.asy,
			};
		}

		/// <summary>The session's token no longer signs in to the chat and PVP servers.</summary>
		void EndSession()
		{
			Chat.Users.TryRemove(Player.accessToken, out _);
			PvpService.Users.TryRemove(Player.accessToken, out _);
			Player.accessToken = 0;
			Player.asy = string.Empty;
		}

		static ErrorInfo Error(eErrorCode code)
		{
			return new ErrorInfo { error_code = code };
		}
	}
}
