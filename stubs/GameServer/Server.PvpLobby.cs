// Plain stand-in for the game's servers: the PVP lobby's pages — match records and rewards, daily missions, the friendly match streak (and its recovery) and ranking, and the tours — from the player's lobby state (Data/PvpLobby.json), which the PVP server adds finished matches to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JALMETEC_PACKET;
using Shared;

namespace GameServer
{
	/// <summary>The player's PVP lobby state.</summary>
	public class PvpLobbyState
	{
		public class RecordDetail
		{
			public long seqGameID;
			public int themeCode;
			public List<int> mapIDs = new List<int>();
			public List<Global_BattleHoleRecord> records = new List<Global_BattleHoleRecord>();
			public List<Global_BattleStatistics> statistics = new List<Global_BattleStatistics>();
		}

		/// <summary>A tour and how many minutes after the server's start it closes.</summary>
		public class Tour
		{
			public TourLiveInfo info = new TourLiveInfo();
			public int closeInMinutes;
		}

		public List<Global_BattleRecord> records = new List<Global_BattleRecord>();
		public List<RecordDetail> details = new List<RecordDetail>();
		/// <summary>The reward each match's record gives while it can be taken.</summary>
		public List<Global_BattleReward> rewards = new List<Global_BattleReward>();
		public List<MissionDailyUserData> missions = new List<MissionDailyUserData>();
		/// <summary>The friendly match games of the streak, oldest first; a lost game (-1) last is a streak to win back.</summary>
		public List<FriendlyMatchRecord> streak = new List<FriendlyMatchRecord>();
		public int recoverTrophyCount;
		public bool freeRecover;
		public int rewardItemIndex;
		/// <summary>The streak's reward for each win in a row.</summary>
		public int rewardQtyPerWin;
		public List<Global_FriendlyMatchRankData> ranks = new List<Global_FriendlyMatchRankData>();
		public List<Tour> tours = new List<Tour>();

		/// <summary>The wins in a row now: those of the streak's last game, none after a loss.</summary>
		public int CurrentWins()
		{
			return streak.Count > 0 ? Math.Max(0, streak[streak.Count - 1].curWin) : 0;
		}

		/// <summary>Loads the lobby state as the server starts: each tour's close time is set from now.</summary>
		public static PvpLobbyState Load()
		{
			var state = LitJson.JsonMapper.ToObject<PvpLobbyState>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "PvpLobby.json")));
			DateTime started = DateTime.UtcNow;
			foreach (Tour t in state.tours)
				t.info.close_time = started.AddMinutes(t.closeInMinutes);
			return state;
		}
	}

	public partial class Server
	{
		public PvpLobbyState Lobby { get; } = PvpLobbyState.Load();

		void HandlePvpLobby()
		{
			Handle<CS_GetRecords>("RECORD/GetRecords.aspx", r => new SC_GetRecords { records = Lobby.records });
			Handle<CS_GetRecordDetail>("RECORD/GetRecordDetail.aspx", r =>
			{
				PvpLobbyState.RecordDetail d = Lobby.details.FirstOrDefault(x => x.seqGameID == r.seqGameID);
				return d == null ? new SC_GetRecordDetail { error_info = Error(eErrorCode.ERR_WRONG_PARAMS) }
					: new SC_GetRecordDetail { themeCode = d.themeCode, mapIDs = d.mapIDs, records = d.records, statistics = d.statistics };
			});
			Handle<CS_GetBattleReward>(PACKET_URL.GET_BATTLE_REWARD, TakeBattleReward);
			Handle<CS_PVPMissionInfoGet>("MISSION/PVPMissionInfoGet.aspx", r => new SC_PVPMissionInfoGet { missions = Lobby.missions, refresh_datetime = DateTime.UtcNow.Date.AddDays(1) });
			Handle<CS_FriendlyMatchRecover>("FRIENDLY/FriendlyMatchRecover.aspx", RecoverStreak);
			Handle<CS_GetFriendlyMatchInfo>("FRIENDLY/GetFriendlyMatchInfo.aspx", r =>
			{
				int curWin = Lobby.CurrentWins();
				return new SC_GetFriendlyMatchInfo { curWinGame = curWin, rewardItemIndex = Lobby.rewardItemIndex, rewardItemQty = curWin * Lobby.rewardQtyPerWin, recoverTrophyCount = Lobby.recoverTrophyCount, isFreeRecover = (byte)(Lobby.freeRecover ? 1 : 0), friendlyMatchRecord = Lobby.streak };
			});
			Handle<CS_GetFriendlyMatchRank>("FRIENDLY/GetFriendlyMatchRank.aspx", FriendlyMatchRank);
			Handle<CS_GetTourList>("GAME/GetTourList.aspx", r => new SC_GetTourList
			{
				server_time = DateTime.UtcNow,
				tour_list = Lobby.tours.Select(t => t.info).ToList(),
			});
		}

		/// <summary>A match's reward is given once, in gold.</summary>
		SCPacket TakeBattleReward(CS_GetBattleReward r)
		{
			Global_BattleRecord record = Lobby.records.FirstOrDefault(x => x.seqGameID == r.seqGameID);
			if (record == null || !record.takeEnable)
				return new SC_GetBattleReward { error_info = Error(eErrorCode.ERR_WRONG_PARAMS), gold = Player.gold };
			record.takeEnable = false;
			List<Global_BattleReward> given = Lobby.rewards.Where(x => x.seqGameID == r.seqGameID).ToList();
			Player.gold += given.Sum(x => x.rewardItemQty);
			return new SC_GetBattleReward { rewards = given, gold = Player.gold };
		}

		/// <summary>A streak ended by a loss is won back by dropping the loss: free once when offered, else for trophies (cash).</summary>
		SCPacket RecoverStreak(CS_FriendlyMatchRecover r)
		{
			if (Lobby.streak.Count == 0 || Lobby.streak[Lobby.streak.Count - 1].curWin != -1 || (r.isFreeRecover == 1 && !Lobby.freeRecover))
				return new SC_FriendlyMatchRecover { error_info = Error(eErrorCode.ERR_WRONG_PARAMS), remainTrophy = Player.cash };
			if (r.isFreeRecover == 1)
				Lobby.freeRecover = false;
			else if (Player.cash < Lobby.recoverTrophyCount)
				return new SC_FriendlyMatchRecover { error_info = Error(eErrorCode.ERR_NOT_ENOUGH_CASH), remainTrophy = Player.cash };
			else
				Player.cash -= Lobby.recoverTrophyCount;
			Lobby.streak.RemoveAt(Lobby.streak.Count - 1);
			int curWin = Lobby.CurrentWins();
			return new SC_FriendlyMatchRecover
			{
				remainTrophy = Player.cash,
				isFreeRecover = (byte)(Lobby.freeRecover ? 1 : 0),
				curWinGame = curWin,
				rewardItemIndex = Lobby.rewardItemIndex,
				rewardItemQty = curWin * Lobby.rewardQtyPerWin,
				nextRewardQty = (curWin + 1) * Lobby.rewardQtyPerWin,
				recoverTrophyCount = Lobby.recoverTrophyCount,
			};
		}

		/// <summary>
		/// The ranking of a kind, best streak first: everyone, the player's country, the player and his friends, or the
		/// player and the Facebook friends named (comma-separated). Ranks count within the list; the player's own row comes
		/// with it.
		/// </summary>
		SCPacket FriendlyMatchRank(CS_GetFriendlyMatchRank r)
		{
			Global_FriendlyMatchRankData me = Lobby.ranks.FirstOrDefault(x => x.nickName == Player.gameNick);
			List<string> friends = r.rankType == RankType.FRIEND ? Player.friends : (r.friendsNicknames ?? string.Empty).Split(',').ToList();
			IEnumerable<Global_FriendlyMatchRankData> list = Lobby.ranks;
			if (r.rankType == RankType.LOCAL)
				list = list.Where(x => me != null && x.countryCode == me.countryCode);
			else if (r.rankType == RankType.FRIEND || r.rankType == RankType.FACEBOOK)
				list = list.Where(x => x.nickName == Player.gameNick || friends.Contains(x.nickName));
			List<Global_FriendlyMatchRankData> ranks = list.OrderByDescending(x => x.curWin).ThenByDescending(x => x.score)
				.Select((x, i) => new Global_FriendlyMatchRankData { rank = i + 1, nickName = x.nickName, countryCode = x.countryCode, curWin = x.curWin, totalPlayNum = x.totalPlayNum, score = x.score, rankValue = x.curWin })
				.ToList();
			return new SC_GetFriendlyMatchRank { ranks = ranks, myRank = ranks.FirstOrDefault(x => x.nickName == Player.gameNick) };
		}
	}
}
