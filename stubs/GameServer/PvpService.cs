// Plain stand-in for the game's PVP server: battle login by access token, keep-alive with the server list, rooms, invites between clients (also across servers), a ranked match queue whose matches bots fill up, the entry fee from the game's fee table, game start, shot relay and each hole's score, end-game results that become the players' records, reconnect to a running game and operator notices, in the game's own packet envelope.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LitJson;
using PVPServer;
using Shared;

namespace GameServer
{
	public class PvpService : IDisposable
	{
		public const int MATCH_SIZE = 2;
		public const int GAME_TIME_MINS = 10;
		public const int WIN_PRIZE = 100;
		/// <summary>The item a ranked match's reward is paid in (gold).</summary>
		const int GOLD_ITEM = 1;
		static readonly int[] s_mapPool = { 1001, 1002, 1003 };
		static readonly List<PvpService> s_running = new List<PvpService>();
		static readonly object s_lock = new object();
		static readonly Random s_random = new Random();
		static long s_nextRoom, s_nextGame;

		/// <summary>Logged-in accounts by access token, known to every PVP server; the login adds to it.</summary>
		public static readonly ConcurrentDictionary<long, PvpUser> Users = new ConcurrentDictionary<long, PvpUser>();

		readonly SocketServer m_socket;
		readonly List<PvpRoom> m_rooms = new List<PvpRoom>();
		readonly List<KeyValuePair<Peer, int>> m_matchQueue = new List<KeyValuePair<Peer, int>>();

		/// <summary>How long a match entrance waits for other players, and how long a made match waits before its game starts.</summary>
		public TimeSpan MatchWait = TimeSpan.FromSeconds(3);
		public TimeSpan GameStartWait = TimeSpan.FromSeconds(3);

		/// <summary>The sub-ids of the requests received, in order.</summary>
		public readonly List<ePVPCommand> Received = new List<ePVPCommand>();

		public int Port => m_socket.Port;
		public string Endpoint => m_socket.Endpoint;

		/// <summary>Listens on 127.0.0.1 (port 0 = free).</summary>
		public PvpService(int port = 0)
		{
			m_socket = new SocketServer(port);
			m_socket.OnPacket = (peer, sub, message) => { lock (s_lock) Handle(peer, (ePVPCommand)sub, message); };
			m_socket.OnClose = peer => { lock (s_lock) Closed(peer); };
			lock (s_running) s_running.Add(this);
		}

		public PvpRoom[] Rooms { get { lock (s_lock) return m_rooms.ToArray(); } }
		public int Waiting { get { lock (s_lock) return m_matchQueue.Count; } }

		static Peer[] LoggedIn(PvpService service) => service.m_socket.LoggedIn;

		/// <summary>
		/// A friend as the invite rows show him: his grade from his prize money once he logged in, else the one the friends
		/// pages show (rankGrade, a PVP rank); in the lobby while logged in on a PVP server.
		/// </summary>
		public static FriendInfo FriendInfoOf(FriendInfoAccepted friend)
		{
			string nick = friend.nickName;
			PvpUser user = Users.Values.FirstOrDefault(u => u.Nick == nick);
			GradeRangeItem grade = user == null ? null : BattleGradeRange.GetGradeByPrizeMoney(user.PrizeMoney);
			bool online;
			lock (s_running) online = s_running.Any(s => LoggedIn(s).Any(p => User(p).Nick == nick));
			return new FriendInfo { nickName = nick, pvpRank = grade == null ? (ePVPRank)friend.rankGrade : (ePVPRank)(grade.gradeCode + grade.gradeLevel), userStatus = online ? USER_STATUS.US_LOBBY : USER_STATUS.US_NONE };
		}

		/// <summary>The account logged in on the link: a PVP server logs in only its own.</summary>
		static PvpUser User(Peer peer) => (PvpUser)peer.User;

		void Handle(Peer peer, ePVPCommand command, string message)
		{
			Received.Add(command);
			if (command == ePVPCommand.PVPCMD_LOGIN_REQ)
			{
				Login(peer, JsonMapper.ToPacketObject<CS_BattleLoginReq>(message, "", false, false));
				return;
			}
			if (peer.User == null)
				return;
			PvpUser user = User(peer);
			PvpRoom room = m_rooms.FirstOrDefault(r => r.SlotOf(peer) >= 0);
			int slot = room?.SlotOf(peer) ?? -1;
			bool master = room != null && room.Master == slot;
			switch (command)
			{
				case ePVPCommand.PVPCMD_KEEP_ALIVE_REQ:
					var alive = new SC_KeepAliveRes();
					lock (s_running) alive.m_ServerList.AddRange(s_running.Select(s => new ConnectedServerInfo { ip = "127.0.0.1", port = s.Port }));
					Send(peer, ePVPCommand.PVPCMD_KEEP_ALIVE_RES, alive);
					break;
				case ePVPCommand.PVPCMD_RECONNECT_REQ: Reconnect(peer, peer.Read<CS_BattleReconnectReq>(message)); break;
				case ePVPCommand.PVPCMD_DISCONNECT_REQ:
					Send(peer, ePVPCommand.PVPCMD_DISCONNECT_RES, new SC_PVPResult());
					peer.Close();
					break;
				case ePVPCommand.PVPCMD_CREATE_ROOM_REQ:
					if (room != null)
						Leave(room, peer, false);
					room = new PvpRoom { Id = ++s_nextRoom };
					room.Slots[0] = Member(peer);
					m_rooms.Add(room);
					Send(peer, ePVPCommand.PVPCMD_CREATE_ROOM_RES, new SC_CreateRoomRes { m_SeqRoomID = room.Id });
					SendRoomInfo(room, peer);
					break;
				case ePVPCommand.PVPCMD_JOIN_ROOM_REQ: Join(peer, peer.Read<CS_JoinRoomReq>(message)); break;
				case ePVPCommand.PVPCMD_FRIEND_INVITE_REQ: Invite(peer, room, master, peer.Read<CS_FriendInviteReq>(message)); break;
				case ePVPCommand.PVPCMD_INVITE_REJECT_REQ:
					Send(peer, ePVPCommand.PVPCMD_INVITE_REJECT_RES, new SC_PVPResult());
					if (peer.Invite != null)
					{
						Tuple<Peer, int> invite = peer.Invite;
						peer.Invite = null;
						Send(invite.Item1, ePVPCommand.PVPCMD_FRIEND_INVITE_RES, new SC_FriendInviteRes { m_ErrorCode = ePVPErrorCode.ERR_INVITE_REJECTED, m_ReqSlotNum = invite.Item2, m_FriendNickname = user.Nick });
					}
					break;
				case ePVPCommand.PVPCMD_LEAVE_ROOM_REQ:
					if (room == null)
						Send(peer, ePVPCommand.PVPCMD_LEAVE_ROOM_RES, new SC_LeaveRoomRes { m_ErrorCode = ePVPErrorCode.ERR_STATE_NOT_ALLOW });
					else
						Leave(room, peer, true);
					break;
				case ePVPCommand.PVPCMD_KICK_USER_REQ:
					int kicked = peer.Read<CS_KickUserReq>(message).m_SlotNum;
					if (!master || kicked < 0 || kicked >= PvpRoom.SLOTS || room.Slots[kicked] == null || kicked == room.Master)
					{
						Send(peer, ePVPCommand.PVPCMD_KICK_USER_RES, new SC_PVPResult { m_ErrorCode = !master ? ePVPErrorCode.ERR_ROOM_NOTMASTER : ePVPErrorCode.ERR_INCORRECT_PARAM });
						break;
					}
					Send(peer, ePVPCommand.PVPCMD_KICK_USER_RES, new SC_PVPResult());
					SendRoom(room, ePVPCommand.PVPCMD_KICK_USER_NOTI, new SC_KickUserNotiAll { m_SlotNum = kicked });
					room.Slots[kicked] = null;
					break;
				case ePVPCommand.PVPCMD_READY_GAME_REQ:
					if (room == null || room.Playing)
					{
						Send(peer, ePVPCommand.PVPCMD_READY_GAME_RES, new SC_PVPResult { m_ErrorCode = ePVPErrorCode.ERR_STATE_NOT_ALLOW });
						break;
					}
					PvpMember me = room.Slots[slot];
					me.Ready = !me.Ready;
					Send(peer, ePVPCommand.PVPCMD_READY_GAME_RES, new SC_PVPResult());
					SendRoom(room, ePVPCommand.PVPCMD_READY_GAME_NOTI, new SC_ReadyGameNotiAll { m_IsReady = me.Ready, m_SlotNum = slot });
					break;
				case ePVPCommand.PVPCMD_CHANGE_ROOM_INFO_REQ:
					var change = peer.Read<CS_ChangeRoomInfoReq>(message);
					ePVPErrorCode changeError = !master ? ePVPErrorCode.ERR_ROOM_NOTMASTER
						: room.Playing ? ePVPErrorCode.ERR_ROOM_ALREADY_STARTGAME
						: change.m_HoleCount != 1 && change.m_HoleCount != 3 && change.m_HoleCount != 9 ? ePVPErrorCode.ERR_INCORRECT_PARAM : ePVPErrorCode.NO_ERROR;
					Send(peer, ePVPCommand.PVPCMD_CHANGE_ROOM_INFO_RES, new SC_ChangeRoomInfoRes { m_ErrorCode = changeError });
					if (changeError != ePVPErrorCode.NO_ERROR)
						break;
					room.Theme = change.m_Theme;
					room.HoleCount = change.m_HoleCount;
					SendRoom(room, ePVPCommand.PVPCMD_CHANGE_ROOM_INFO_NOTI, new SC_ChangeRoomInfoNotiAll { m_Theme = room.Theme, m_HoleCount = room.HoleCount });
					break;
				case ePVPCommand.PVPCMD_ROOM_CHAT_REQ:
					string chat = peer.Read<CS_RoomChatReq>(message).m_Message;
					if (room == null)
						Send(peer, ePVPCommand.PVPCMD_ROOM_CHAT_NOTI, new SC_RoomChatNotiAll { m_ErrorCode = ePVPErrorCode.ERR_STATE_NOT_ALLOW });
					else
						SendRoom(room, ePVPCommand.PVPCMD_ROOM_CHAT_NOTI, new SC_RoomChatNotiAll { m_Message = chat, m_ChatUserCode = user.UserCode });
					break;
				case ePVPCommand.PVPCMD_START_GAME_REQ:
					BattleFeeValue roomFee = room == null ? null : Fee(room.Type, room.HoleCount);
					ePVPErrorCode startError = !master ? ePVPErrorCode.ERR_ROOM_NOTMASTER
						: room.Playing ? ePVPErrorCode.ERR_ROOM_ALREADY_STARTGAME
						: room.Members.Count() < 2 ? ePVPErrorCode.ERR_ROOM_EMPTY
						: room.Members.Any(m => m.Peer != peer && !m.Ready) ? ePVPErrorCode.ERR_ROOM_NOT_ALLREADYUSER
						: room.Humans.Any(m => m.User.Tee < roomFee.teePegFee) ? ePVPErrorCode.ERR_GAME_NOT_ENOUGH_TEE
						: room.Humans.Any(m => m.User.Gold < roomFee.goldFee) ? ePVPErrorCode.ERR_GAME_NOT_ENOUGH_GOLD : ePVPErrorCode.NO_ERROR;
					Send(peer, ePVPCommand.PVPCMD_START_GAME_RES, new SC_StartGameRes { m_ErrorCode = startError });
					if (startError == ePVPErrorCode.NO_ERROR)
						StartGame(room);
					break;
				case ePVPCommand.PVPCMD_MATCH_ENTRANCE_REQ:
					var entrance = peer.Read<CS_MatchEntranceReq>(message);
					BattleFeeValue fee = Fee(BattleGameType.MATCH, entrance.m_HoleCount);
					ePVPErrorCode entranceError = room != null || m_matchQueue.Any(w => w.Key == peer) ? ePVPErrorCode.ERR_STATE_NOT_ALLOW
						: user.Tee < fee.teePegFee ? ePVPErrorCode.ERR_GAME_NOT_ENOUGH_TEE
						: user.Gold < fee.goldFee ? ePVPErrorCode.ERR_GAME_NOT_ENOUGH_GOLD : ePVPErrorCode.NO_ERROR;
					Send(peer, ePVPCommand.PVPCMD_MATCH_ENTRANCE_RES, new SC_MatchEntranceRes { m_ErrorCode = entranceError });
					if (entranceError != ePVPErrorCode.NO_ERROR)
						break;
					m_matchQueue.Add(new KeyValuePair<Peer, int>(peer, entrance.m_HoleCount));
					After(MatchWait, () => MakeMatch(peer));
					break;
				case ePVPCommand.PVPCMD_MATCH_CANCEL_REQ:
					bool waiting = m_matchQueue.RemoveAll(w => w.Key == peer) > 0;
					Send(peer, ePVPCommand.PVPCMD_MATCH_CANCEL_RES, new SC_MatchCancelRes { m_ErrorCode = waiting ? ePVPErrorCode.NO_ERROR : ePVPErrorCode.ERR_ROOM_ISSUED_GAME_FAILED });
					break;
				case ePVPCommand.PVPCMD_USER_SHOT_RESULT_REQ: Shot(peer, room, peer.Read<CS_UserShotResultReq>(message)); break;
				case ePVPCommand.PVPCMD_RETIRE_GAME_REQ:
					Send(peer, ePVPCommand.PVPCMD_RETIRE_GAME_RES, new SC_PVPResult { m_ErrorCode = room != null && room.Playing ? ePVPErrorCode.NO_ERROR : ePVPErrorCode.ERR_STATE_NOT_ALLOW });
					if (room != null && room.Playing)
					{
						room.Slots[slot].Finished = room.Slots[slot].GaveUp = true;
						EndGameIfOver(room);
					}
					break;
			}
		}

		void Login(Peer peer, CS_BattleLoginReq req)
		{
			PvpUser user;
			if (!Users.TryGetValue(req.m_AccessToken, out user))
			{
				peer.SendPlain((int)ePVPCommand.PVPCMD_LOGIN_RES, new SC_BattleLoginRes { m_ErrorCode = ePVPErrorCode.ERR_CONN_REFUSE_FAILED });
				return;
			}
			// The same account on an older link, of any PVP server: that one is told and logged out, the client closes it.
			PvpService[] services;
			lock (s_running) services = s_running.ToArray();
			SocketServer.LogIn(peer, req.m_AccessToken, user, services.Select(s => s.m_socket), (int)ePVPCommand.PVPCMD_LOGIN_NOTI, new SC_BattleLoginNoti { m_ErrorCode = ePVPErrorCode.ERR_LOGIN_DUPPLICATED });
			Send(peer, ePVPCommand.PVPCMD_LOGIN_RES, new SC_BattleLoginRes());
		}

		PvpMember Member(Peer peer)
		{
			return new PvpMember { Peer = peer, Token = peer.Token, User = User(peer) };
		}

		void Join(Peer peer, CS_JoinRoomReq req)
		{
			peer.Invite = null;
			PvpRoom room = m_rooms.FirstOrDefault(r => r.Id == req.m_SeqRoomID);
			int slot = room == null ? -1 : req.m_SlotNum >= 0 && req.m_SlotNum < PvpRoom.SLOTS && room.Slots[req.m_SlotNum] == null ? req.m_SlotNum : Array.IndexOf(room.Slots, null);
			ePVPErrorCode error = room == null ? ePVPErrorCode.ERR_STATE_NOT_ALLOW : room.Playing ? ePVPErrorCode.ERR_ROOM_ALREADY_STARTGAME : slot < 0 ? ePVPErrorCode.ERR_ROOM_PLAYERFULL : ePVPErrorCode.NO_ERROR;
			Send(peer, ePVPCommand.PVPCMD_JOIN_ROOM_RES, new SC_JoinRoomRes { m_ErrorCode = error });
			if (error != ePVPErrorCode.NO_ERROR)
				return;
			PvpMember member = Member(peer);
			SendRoom(room, ePVPCommand.PVPCMD_JOIN_ROOM_NOTI, new SC_JoinUserNotiAll { m_SlotNum = slot, m_UserCode = member.UserCode, m_Exp = member.User.Player.exp, m_Nickname = member.Nick, m_PrizeMoney = member.User.PrizeMoney, m_Stats = member.User.Player.golfTournament.playcount.ToList() });
			room.Slots[slot] = member;
			SendRoomInfo(room, peer);
		}

		/// <summary>
		/// The master asks a friend into an empty seat: the friend must be an account that is logged in and in no room;
		/// he is told on whichever PVP server he is.
		/// </summary>
		void Invite(Peer peer, PvpRoom room, bool master, CS_FriendInviteReq req)
		{
			PvpService[] services;
			lock (s_running) services = s_running.ToArray();
			var found = services.SelectMany(LoggedIn, (s, p) => new { Service = s, Peer = p }).FirstOrDefault(f => User(f.Peer).Nick == req.m_FriendNickname);
			PvpRoom friendRoom = found == null ? null : found.Service.m_rooms.FirstOrDefault(r => r.SlotOf(found.Peer) >= 0);
			ePVPErrorCode error = room == null ? ePVPErrorCode.ERR_STATE_NOT_ALLOW
				: !master ? ePVPErrorCode.ERR_ROOM_NOTMASTER
				: req.m_SlotNum < 0 || req.m_SlotNum >= PvpRoom.SLOTS ? ePVPErrorCode.ERR_INCORRECT_PARAM
				: room.Slots[req.m_SlotNum] != null ? ePVPErrorCode.ERR_ROOM_SLOT_FULL
				: !Users.Values.Any(u => u.Nick == req.m_FriendNickname) ? ePVPErrorCode.ERR_COULD_NOT_FOUND_USER
				: found == null ? ePVPErrorCode.ERR_ROOM_USERLOGOUTED
				: friendRoom == room ? ePVPErrorCode.ERR_ROOM_ENTER_ALREADY
				: friendRoom != null ? ePVPErrorCode.ERR_ROOM_COULD_NOT_INVITE_BUSY : ePVPErrorCode.NO_ERROR;
			if (error != ePVPErrorCode.NO_ERROR)
			{
				Send(peer, ePVPCommand.PVPCMD_FRIEND_INVITE_RES, new SC_FriendInviteRes { m_ErrorCode = error, m_ReqSlotNum = req.m_SlotNum, m_FriendNickname = req.m_FriendNickname });
				return;
			}
			Peer friend = found.Peer;
			friend.Invite = Tuple.Create(peer, req.m_SlotNum);
			Send(peer, ePVPCommand.PVPCMD_FRIEND_INVITE_RES, new SC_FriendInviteRes { m_ReqSlotNum = req.m_SlotNum, m_FriendNickname = req.m_FriendNickname });
			foreach (PvpMember m in room.Humans.Where(m => m.Peer != peer && m.Peer != null))
				Send(m.Peer, ePVPCommand.PVPCMD_FRIEND_INVITE_NOTI_EVENT, new SC_FriendInviteNotiAll { m_InviteSlotNum = req.m_SlotNum });
			Send(friend, ePVPCommand.PVPCMD_FRIEND_INVITE_NOTI, new SC_FriendInviteNoti
			{
				m_HostNickname = User(peer).Nick,
				m_ServerIP = found.Service == this ? "" : "127.0.0.1",
				m_ServerPort = found.Service == this ? 0 : Port,
				m_InviteRoomNum = room.Id,
				m_InviteSlotIndex = req.m_SlotNum,
			});
		}

		/// <summary>Takes the player out of the room; the rest are told, and a new master named when the master left.</summary>
		void Leave(PvpRoom room, Peer peer, bool answer)
		{
			int slot = room.SlotOf(peer);
			PvpMember member = room.Slots[slot];
			room.Slots[slot] = null;
			if (answer)
				Send(peer, ePVPCommand.PVPCMD_LEAVE_ROOM_RES, new SC_LeaveRoomRes { m_LeaveType = PVPLeaveRoomType.ExplicitReq });
			if (!room.Humans.Any())
			{
				m_rooms.Remove(room);
				return;
			}
			SendRoom(room, ePVPCommand.PVPCMD_LEAVE_ROOM_NOTI, new SC_LeaveUserNotiAll { m_UserCode = member.UserCode, m_SlotNum = slot });
			if (slot == room.Master)
			{
				room.Master = Array.FindIndex(room.Slots, m => m != null && m.Bot == null);
				room.Slots[room.Master].Ready = false;
				SendRoom(room, ePVPCommand.PVPCMD_CHANGE_MASTER_NOTI, new SC_ChangeMasterNotiAll { m_NewMasterSlot = room.Master, m_NewMasterUserCode = room.Slots[room.Master].UserCode });
			}
		}

		/// <summary>Makes a match of everyone waiting with the same hole count, once the first of them has waited MatchWait; bots fill the empty seats.</summary>
		void MakeMatch(Peer first)
		{
			int holes = m_matchQueue.Where(w => w.Key == first).Select(w => w.Value).FirstOrDefault();
			List<Peer> players = m_matchQueue.Where(w => w.Value == holes).Select(w => w.Key).Take(PvpRoom.SLOTS).ToList();
			if (!players.Contains(first))
				return;
			m_matchQueue.RemoveAll(w => players.Contains(w.Key));
			var room = new PvpRoom { Id = ++s_nextRoom, Type = BattleGameType.MATCH, HoleCount = holes };
			for (int i = 0; i < players.Count; i++)
				room.Slots[i] = Member(players[i]);
			for (int i = players.Count; i < MATCH_SIZE; i++)
				room.Slots[i] = new PvpMember { Bot = new PVPServer.RoomUserInfo { slotnum = i, ucode = -1 - i, nick = "Bot" + i, bot = true, countryCode = "US" } };
			m_rooms.Add(room);
			Prepare(room);
			foreach (PvpMember m in room.Humans)
			{
				var notice = new SC_StartMatchNoti { m_Assets = new List<int> { m.User.Cash, m.User.Gold, m.User.Tee } };
				Fill(room, m.Peer, notice.m_MapIDs, notice.m_Players, notice.m_PlayerOrder);
				notice.m_SeqRoomID = room.Id;
				notice.m_SeqGameID = room.GameId;
				notice.m_GameType = room.Type;
				notice.m_PlayMode = eGameMode.PvpModeGame;
				notice.m_HoleCount = room.HoleCount;
				notice.m_GameTime = GAME_TIME_MINS;
				notice.m_Theme = room.Theme;
				notice.m_Wind = room.Wind;
				Send(m.Peer, ePVPCommand.PVPCMD_MATCH_START_NOTI, notice);
			}
			After(GameStartWait, () => { if (m_rooms.Contains(room) && room.Humans.Any()) StartGame(room, false); });
		}

		/// <summary>The entry fee of the game, from the game's own fee table (a friendly match's whatever its holes).</summary>
		static BattleFeeValue Fee(BattleGameType type, int holes)
		{
			return Global_BattleFeeRewardTable.Instance.GetFeeValue(new BattleFeeKey(type, type == BattleGameType.MATCH ? holes : -1));
		}

		static int Par(int map)
		{
			GlobalMapInfo info = Global_MapTable.GetGlobalMapInfo(map);
			return info != null ? info.par : 4;
		}

		/// <summary>A hole's points: 30 at par, 10 more for each stroke under it and 10 less for each over, 10 at the least.</summary>
		static int HolePoints(int par, int strokes)
		{
			return Math.Max(1, par - strokes + 3) * 10;
		}

		/// <summary>
		/// Deals the game's maps, wind and player order (the bots, who have played already, first) and charges each
		/// player the fee; a bot plays every hole at once, a stroke either side of par, holing out at the cup.
		/// </summary>
		void Prepare(PvpRoom room)
		{
			room.GameId = ++s_nextGame;
			room.Maps = Enumerable.Range(0, room.HoleCount).Select(i => s_mapPool[(i + s_random.Next(s_mapPool.Length)) % s_mapPool.Length]).ToList();
			room.Wind = new GameEnvironment { wind_dir = (eWindDir)s_random.Next((int)eWindDir.MAX), wind_speed = s_random.Next(0, 50) / 10f };
			room.Order = room.Members.OrderBy(m => m.Bot == null).ThenBy(_ => s_random.Next()).Select(m => Array.IndexOf(room.Slots, m)).ToList();
			BattleFeeValue fee = Fee(room.Type, room.HoleCount);
			foreach (PvpMember m in room.Members)
			{
				m.Finished = m.Bot != null;
				m.GaveUp = false;
				m.Strokes.Clear();
				m.Points.Clear();
				m.HoleShots = 0;
				m.Started = DateTime.Now;
				if (m.Bot == null)
				{
					m.User.Tee -= fee.teePegFee;
					m.User.Gold -= fee.goldFee;
					continue;
				}
				m.Bot.shots.Clear();
				for (int h = 0; h < room.HoleCount; h++)
				{
					GlobalMapInfo map = Global_MapTable.GetGlobalMapInfo(room.Maps[h]);
					int par = Par(room.Maps[h]), strokes = par + s_random.Next(-1, 2);
					m.Strokes.Add(strokes);
					m.Points.Add(HolePoints(par, strokes));
					m.Bot.shots.Add(new SC_UserShotResultNotify { slotnum = m.Bot.slotnum, holenum = h + 1, shotnum = (sbyte)strokes, shotcnt = m.Strokes.Sum(), groundbefore = eShotResultType.GREEN, ground = eShotResultType.HOLE_IN, epos = new PVector3 { x = map != null ? map.centerX : 0f, z = map != null ? map.centerZ : 0f } });
				}
				m.Bot.sumshotcount = m.Strokes.Sum();
				m.Bot.sumscore = m.Points.Sum();
			}
		}

		void Fill(PvpRoom room, Peer to, List<int> maps, List<PVPServer.RoomUserInfo> players, List<int> order)
		{
			maps.AddRange(room.Maps);
			order.AddRange(room.Order);
			players.AddRange(room.Members.Select(m => InfoOf(room, m, to)));
		}

		static PVPServer.RoomUserInfo InfoOf(PvpRoom room, PvpMember m, Peer to)
		{
			int slot = Array.IndexOf(room.Slots, m);
			if (m.Bot != null)
			{
				m.Bot.slotnum = slot;
				return m.Bot;
			}
			return new PVPServer.RoomUserInfo { slotnum = slot, ucode = m.UserCode, nick = m.Nick, exp = m.User.Player.exp, prizemoney = m.User.PrizeMoney, status = m.User.Player.golfTournament.playcount.ToList(), ready = m.Ready, onplay = room.Playing, self = m.Peer == to, countryCode = "US", usableSkillCount = 1 };
		}

		void StartGame(PvpRoom room, bool prepare = true)
		{
			if (prepare)
				Prepare(room);
			room.Playing = true;
			var assets = room.Humans.ToDictionary(m => m.UserCode.ToString(), m => new List<int> { m.User.Cash, m.User.Gold, m.User.Tee });
			foreach (PvpMember m in room.Humans.Where(m => m.Peer != null))
			{
				var notice = new SC_StartGameNotiAll { m_Assets = assets, m_SeqRoomID = room.Id, m_SeqGameID = room.GameId, m_GameType = room.Type, m_PlayMode = eGameMode.PvpModeGame, m_HoleCount = room.HoleCount, m_GameTime = GAME_TIME_MINS, m_Theme = room.Theme, m_Wind = room.Wind };
				Fill(room, m.Peer, notice.m_MapIDs, notice.m_Players, notice.m_PlayerOrder);
				Send(m.Peer, ePVPCommand.PVPCMD_START_GAME_NOTI, notice);
			}
		}

		/// <summary>A player's shot: everyone in the room is told of it, the shooter too; a holed ball ends his hole.</summary>
		void Shot(Peer peer, PvpRoom room, CS_UserShotResultReq req)
		{
			if (room == null || !room.Playing)
			{
				Send(peer, ePVPCommand.PVPCMD_USER_SHOT_RESULT_RES, new SC_PVPResult { m_ErrorCode = ePVPErrorCode.ERR_STATE_NOT_ALLOW });
				return;
			}
			int slot = room.SlotOf(peer);
			PvpMember me = room.Slots[slot];
			me.HoleShots++;
			Send(peer, ePVPCommand.PVPCMD_USER_SHOT_RESULT_RES, new SC_PVPResult());
			SendRoom(room, ePVPCommand.PVPCMD_USER_SHOT_RESULT_NOTI, new SC_UserShotResultNotify { slotnum = slot, holenum = me.Holes + 1, shotnum = (sbyte)me.HoleShots, shotcnt = me.Strokes.Sum() + me.HoleShots, clubIndex = req.m_ClubIndex, ballIndex = req.m_BallIndex, groundbefore = req.m_BeforeGroundType, ground = req.m_GroundType, spos = req.m_StartPos, epos = req.m_EndPos });
			if (req.m_GroundType == eShotResultType.HOLE_IN && me.Holes < room.HoleCount)
				EndHole(room, me);
			if (req.m_EndGame == 1)
			{
				me.Finished = true;
				EndGameIfOver(room);
			}
		}

		/// <summary>The player holed out: the room is told the bots' strokes and points on the hole, which they played first, then his.</summary>
		void EndHole(PvpRoom room, PvpMember me)
		{
			int hole = me.Holes;
			me.Strokes.Add(me.HoleShots);
			me.Points.Add(HolePoints(Par(room.Maps[hole]), me.HoleShots));
			me.HoleShots = 0;
			foreach (PvpMember m in room.Members.Where(m => m == me || m.Bot != null).OrderBy(m => m == me))
				SendRoom(room, ePVPCommand.PVPCMD_USER_END_HOLE_NOTI, new SC_UserEndHoleNotiAll { m_EndHoleUserCode = m.UserCode, m_RoomSlotNumber = Array.IndexOf(room.Slots, m), m_CurrentHoleCount = hole, m_CurrentMapIndex = hole, m_HoleScore = m.Points[hole], m_ShotScore = m.Strokes[hole] });
		}

		/// <summary>
		/// Once every player finished or gave up, each is told the results: fewest strokes wins (then most points), one
		/// who gave up loses. The game becomes a record of each of its players.
		/// </summary>
		void EndGameIfOver(PvpRoom room)
		{
			if (room.Members.Any(m => !m.Finished))
				return;
			List<PvpMember> ranked = room.Members.OrderBy(m => m.GaveUp).ThenBy(m => m.Strokes.Sum()).ThenByDescending(m => m.Points.Sum()).ToList();
			PvpMember winner = ranked[0].GaveUp ? null : ranked[0];
			var results = new List<UserGameResult>();
			foreach (PvpMember m in room.Members)
			{
				if (m.Bot == null)
				{
					m.User.Plays++;
					m.User.Player.playCount++;
					m.User.Consecutive = m == winner ? m.User.Consecutive + 1 : 0;
					m.User.Wins += m == winner ? 1 : 0;
					m.User.PrizeMoney += m == winner ? WIN_PRIZE : 0;
				}
				results.Add(new UserGameResult
				{
					m_UserNick = m.Nick,
					m_UserCode = m.UserCode,
					m_TotalPlayingTimeSecs = (int)(DateTime.Now - m.Started).TotalSeconds,
					m_PlayHoleCount = m.Holes,
					m_PrizeMoney = m.Bot == null ? m.User.PrizeMoney : 0,
					m_PlayStatistics = m.Bot == null ? new[] { m.User.Plays, m.User.Wins } : new int[2],
					m_Consecutive = m.Bot == null ? new[] { m.User.Consecutive } : new int[1],
				});
			}
			var detail = new PvpLobbyState.RecordDetail { seqGameID = room.GameId, themeCode = room.Theme, mapIDs = room.Maps };
			for (int i = 0; i < ranked.Count; i++)
			{
				PvpMember m = ranked[i];
				detail.records.AddRange(m.Strokes.Select((strokes, hole) => new Global_BattleHoleRecord { nickName = m.Nick, holeIndex = hole, shotCnt = strokes }));
				detail.statistics.Add(new Global_BattleStatistics { nickName = m.Nick, gameRank = i + 1, totalShotCnt = m.Strokes.Sum(), totalScore = m.Points.Sum() });
			}
			foreach (PvpMember m in room.Humans)
				Record(room, m, ranked.IndexOf(m) + 1, m == winner, detail);
			room.Playing = false;
			foreach (PvpMember m in room.Members)
				m.Ready = false;
			SendRoom(room, ePVPCommand.PVPCMD_END_GAME_NOTI, new SC_EndGameNotiAll { m_ListGameResults = results });
			if (room.Type == BattleGameType.MATCH)
				m_rooms.Remove(room);
		}

		/// <summary>
		/// The player's record of the game, newest last, with its scoreboard: a ranked match played through pays its points in
		/// gold, to be taken from the record; a friendly match goes on his streak (a win adds to it, last place ends it) and his
		/// row of the friendly ranking.
		/// </summary>
		static void Record(PvpRoom room, PvpMember m, int rank, bool won, PvpLobbyState.RecordDetail detail)
		{
			PvpLobbyState lobby = m.User.Lobby;
			int points = m.Points.Sum(), reward = room.Type == BattleGameType.MATCH && !m.GaveUp ? points : 0;
			lock (m.User.Player)
			{
				lobby.records.Add(new Global_BattleRecord { seqGameID = room.GameId, order = lobby.records.Select(r => r.order).DefaultIfEmpty().Max() + 1, gameType = (byte)room.Type, holeCnt = (byte)room.HoleCount, gameRank = (byte)rank, totalScore = points, totalShotCnt = m.Strokes.Sum(), battleResult = (byte)(m.GaveUp ? 1 : 0), takeEnable = reward > 0, finishDT = DateTime.Now });
				if (reward > 0)
					lobby.rewards.Add(new Global_BattleReward { seqGameID = room.GameId, rewardItemIndex = GOLD_ITEM, rewardItemQty = reward });
				lobby.details.Add(detail);
				if (room.Type != BattleGameType.SOCIAL)
					return;
				int curWin = won ? lobby.CurrentWins() + 1 : rank == room.Members.Count() || m.GaveUp ? -1 : 0;
				lobby.streak.Add(new FriendlyMatchRecord { curWin = curWin, gameOrder = lobby.streak.Count + 1, resultGrade = rank });
				Global_FriendlyMatchRankData row = lobby.ranks.FirstOrDefault(x => x.nickName == m.Nick);
				if (row == null)
					lobby.ranks.Add(row = new Global_FriendlyMatchRankData { nickName = m.Nick, countryCode = "US" });
				row.curWin = Math.Max(row.curWin, curWin);
				row.totalPlayNum++;
				row.score += points;
			}
		}

		/// <summary>
		/// The player's new link takes his seat in the running game again, with each member's strokes and points of the
		/// holes he was told of (-1 strokes for one not played): a bot's as far as the player got.
		/// </summary>
		void Reconnect(Peer peer, CS_BattleReconnectReq req)
		{
			PvpRoom room = m_rooms.FirstOrDefault(r => r.Id == req.m_SeqRoomID && r.GameId == req.m_SeqGameID && r.Playing);
			PvpMember me = room?.Humans.FirstOrDefault(m => m.Token == peer.Token);
			if (me == null)
			{
				Send(peer, ePVPCommand.PVPCMD_RECONNECT_RES, new SC_BattleReconnectRes { m_ErrorCode = ePVPErrorCode.ERR_STATE_NOT_ALLOW });
				return;
			}
			me.Peer = peer;
			var res = new SC_BattleReconnectRes { m_GameType = room.Type, m_GameTime = GAME_TIME_MINS, m_Theme = room.Theme, m_HoleCount = room.HoleCount, m_FinishHoleCount = me.Holes, m_SumShotCount = me.Strokes.Sum(), m_SumShotScore = me.Points.Sum(), m_MapIDs = room.Maps, m_GameState = eRoomGameState.GAME };
			res.m_HoleScore = new int[room.HoleCount + 1];
			res.m_ShotCount = new int[room.HoleCount + 1];
			foreach (PvpMember m in room.Members)
			{
				PVPServer.RoomUserInfo info = InfoOf(room, m, peer);
				int told = m.Bot != null ? me.Holes : m.Holes;
				res.m_MemberList.Add(new PVPUserInfoUI_Item { slotNum = info.slotnum, userCode = info.ucode, userNickname = info.nick, bot = info.bot, self = info.self,
					score = m.Points.Take(told).Concat(new int[room.HoleCount - told]).ToList(), count = m.Strokes.Take(told).Concat(Enumerable.Repeat(-1, room.HoleCount - told)).ToList() });
			}
			Send(peer, ePVPCommand.PVPCMD_RECONNECT_RES, res);
		}

		void Closed(Peer peer)
		{
			m_matchQueue.RemoveAll(w => w.Key == peer);
			PvpRoom room = m_rooms.FirstOrDefault(r => r.SlotOf(peer) >= 0);
			if (room == null)
				return;
			// A player of a running game keeps his seat for a reconnect.
			if (room.Playing)
				room.Slots[room.SlotOf(peer)].Peer = null;
			else
				Leave(room, peer, false);
		}

		void SendRoomInfo(PvpRoom room, Peer to)
		{
			var info = new SC_RoomInfoRes { m_SeqRoomID = room.Id, m_Theme = room.Theme, m_MasterSlot = room.Master, m_GameType = room.Type };
			Fill(room, to, info.m_MapIDs, info.m_Players, new List<int>());
			Send(to, ePVPCommand.PVPCMD_ROOM_INFO_RES, info);
		}

		void SendRoom(PvpRoom room, ePVPCommand command, object packet)
		{
			foreach (PvpMember m in room.Humans.Where(m => m.Peer != null))
				Send(m.Peer, command, packet);
		}

		/// <summary>An operator's notice to every logged-in player: a localization key and its parameters.</summary>
		public void NotifyAll(IngameNotifyType type, string messageKey, params string[] parameters)
		{
			lock (s_lock)
				foreach (Peer p in LoggedIn(this))
					Send(p, ePVPCommand.PVPCMD_INGAME_NOTI, new SC_IngameNotiAll { m_Type = type, m_NotiMessageKey = messageKey, m_Params = parameters.ToList() });
		}

		/// <summary>An operator's broadcast to every logged-in player, sent plain.</summary>
		public void Broadcast(NotifyBroadcastContents contents)
		{
			lock (s_lock)
				foreach (Peer p in LoggedIn(this))
					p.SendPlain((int)ePVPCommand.PVPCMD_NOTIFY_BROADCAST, new SC_NotifyBroadcast { m_Contents = contents });
		}

		/// <summary>The operator puts a player out: he is told so.</summary>
		public void KickByOperator(string nick)
		{
			lock (s_lock)
				foreach (Peer p in LoggedIn(this).Where(p => User(p).Nick == nick))
					p.Send((int)ePVPCommand.PVPCMD_KICK_USER_BY_OP_NOTI, "");
		}

		/// <summary>Drops every link, as a network failure would.</summary>
		public void DropLinks()
		{
			foreach (Peer p in m_socket.Peers)
				p.Close();
		}

		void After(TimeSpan wait, Action action)
		{
			Timer timer = null;
			timer = new Timer(_ => { lock (s_lock) action(); timer?.Dispose(); }, null, wait, Timeout.InfiniteTimeSpan);
		}

		static void Send(Peer peer, ePVPCommand command, object packet)
		{
			peer.SendPacket((int)command, packet);
		}

		public void Dispose()
		{
			lock (s_running) s_running.Remove(this);
			m_socket.Dispose();
		}
	}
}
