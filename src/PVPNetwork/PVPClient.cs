namespace PVPNetwork
{
    using NetLib;
    using PVPServer;
    using Shared;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Queues packets received on the network thread so the Unity main thread can drain them one at
    /// a time. Each request is numbered from the sequence allocator and kept until its reply (the
    /// next sub-id) is taken from the queue; the kept ones outlive the link, so the next link resends
    /// them, also when their reply came on a link dropped before it was handled.
    /// </summary>
    public class PVPClient : Client
    {
        /// <summary>
        /// Static, shared by every PVPClient; only a taken reply or ClearUnanswered removes an
        /// entry.
        /// </summary>
        private static readonly List<Packet> s_UnansweredPackets = new List<Packet>();
        /// <summary>
        /// Filled on the receive thread and drained on the main thread, so both sides lock it.
        /// </summary>
        private Queue<Packet> m_PacketQueue = new Queue<Packet>();
        private PacketSeqAllocator m_SeqAllocator;
        public Action m_DisconnectEvent;

        public static void WriteLog(object sender, string msg, int level)
        {
            NSUtils.Log(string.Format("PVPClient.WriteLog... From: {0}, Msg: {1}", sender.ToString(), msg), eHTMLColor.red, 13);
        }

        public void SetSeqAllocator(PacketSeqAllocator allocator)
        {
            this.m_SeqAllocator = allocator;
        }

        public Packet GetPacketFromQueue()
        {
            Packet packet;
            lock (this.m_PacketQueue)
            {
                packet = this.m_PacketQueue.Count == 0 ? null : this.m_PacketQueue.Dequeue();
            }
            if (packet != null)
            {
                lock (s_UnansweredPackets)
                {
                    // A reply's sub id is its request's plus one: request 100 is answered by 101.
                    // The first match goes, so with two requests of one command the older is
                    // answered first.
                    int index = s_UnansweredPackets.FindIndex(p => p.m_SUB + 1 == packet.m_SUB);
                    if (index >= 0)
                    {
                        // One reply removes one request.
                        s_UnansweredPackets.RemoveAt(index);
                    }
                }
            }
            return packet;
        }

        protected internal override void ProcessPacket(Packet packet)
        {
            lock (this.m_PacketQueue)
            {
                this.m_PacketQueue.Enqueue(packet);
            }
        }

        /// <summary>
        /// Forgets the requests left unanswered, so a new session's link doesn't resend them.
        /// </summary>
        public static void ClearUnanswered()
        {
            lock (s_UnansweredPackets)
            {
                s_UnansweredPackets.Clear();
            }
        }

        /// <summary>
        /// Sends again, in their order, the requests no reply has answered yet.
        /// </summary>
        public void ResendPacket()
        {
            Packet[] packets;
            lock (s_UnansweredPackets)
            {
                // Copied so sending happens outside the lock and a request added meanwhile doesn't
                // disturb the loop.
                packets = s_UnansweredPackets.ToArray();
            }
            foreach (Packet packet in packets)
            {
                // Without a link nothing goes out, and the requests stay kept.
                if (this.m_Connection != null)
                {
                    this.m_Connection.Send(packet);
                }
            }
        }

        /// <summary>
        /// The login goes out without key or compression, as the session's key is not the
        /// server's to know before it; keep-alive and login are resent by the connector itself, so
        /// they are not kept.
        /// </summary>
        private void SendPacket(ePVPCommand command, CS_PVPPacket req, bool keep = true, bool plain = false)
        {
            // The sequence number is fixed here; a resend sends this same packet, number and bytes
            // unchanged.
            req.m_PacketSeq = this.m_SeqAllocator.GetPacketSeq();
            // plain sends with an empty key and no compression.
            Packet packet = new Packet((int)command, LitJson.JsonMapper.ToPacketJson(req, plain ? string.Empty : PacketManager.Instance.asy, plain ? false : PacketManager.Instance.compressCD, false));
            // Kept before sending, so a request made while no link exists is still resent later.
            if (keep)
            {
                lock (s_UnansweredPackets)
                {
                    s_UnansweredPackets.Add(packet);
                }
            }
            // With no link, a packet not kept is lost.
            if (this.m_Connection != null)
            {
                this.m_Connection.Send(packet);
            }
        }

        public void SendCS_Init(long accessToken, int sharedNode)
        {
            CS_BattleLoginReq req = new CS_BattleLoginReq();
            req.m_AccessToken = accessToken;
            req.m_SharedNode = sharedNode;
            this.SendPacket(ePVPCommand.PVPCMD_LOGIN_REQ, req, false, true);
        }

        public void SendCS_KeepConnection()
        {
            this.SendPacket(ePVPCommand.PVPCMD_KEEP_ALIVE_REQ, new CS_KeepAliveReq(), false);
        }

        public void SendCS_Reconnect(CS_BattleReconnectReq req)
        {
            this.SendPacket(ePVPCommand.PVPCMD_RECONNECT_REQ, req);
        }

        public void SendCS_Disconnect()
        {
            this.SendPacket(ePVPCommand.PVPCMD_DISCONNECT_REQ, new CS_DisconnectReq());
        }

        public void SendCS_CreateRoom()
        {
            this.SendPacket(ePVPCommand.PVPCMD_CREATE_ROOM_REQ, new CS_CreateRoomReq());
        }

        public void SendCS_JoinRoom(long roomIndex, int slotIndex)
        {
            CS_JoinRoomReq req = new CS_JoinRoomReq();
            req.m_SeqRoomID = roomIndex;
            req.m_SlotNum = slotIndex;
            this.SendPacket(ePVPCommand.PVPCMD_JOIN_ROOM_REQ, req);
        }

        public void SendCS_InviteReject()
        {
            this.SendPacket(ePVPCommand.PVPCMD_INVITE_REJECT_REQ, new CS_InviteRejectReq());
        }

        public void SendCS_FriendInvite(string friendNickname, int slotIndex)
        {
            CS_FriendInviteReq req = new CS_FriendInviteReq();
            req.m_FriendNickname = friendNickname;
            req.m_SlotNum = slotIndex;
            this.SendPacket(ePVPCommand.PVPCMD_FRIEND_INVITE_REQ, req);
        }

        public void SendCS_LeaveRoom()
        {
            this.SendPacket(ePVPCommand.PVPCMD_LEAVE_ROOM_REQ, new CS_LeaveRoomReq());
        }

        public void SendCS_KickUser(int slotIndex)
        {
            CS_KickUserReq req = new CS_KickUserReq();
            req.m_SlotNum = slotIndex;
            this.SendPacket(ePVPCommand.PVPCMD_KICK_USER_REQ, req);
        }

        public void SendCS_ReadyGame()
        {
            this.SendPacket(ePVPCommand.PVPCMD_READY_GAME_REQ, new CS_ReadyGameReq());
        }

        public void SendCS_ChangeRoomInfo(int theme, int holeCount)
        {
            CS_ChangeRoomInfoReq req = new CS_ChangeRoomInfoReq();
            req.m_Theme = theme;
            req.m_HoleCount = holeCount;
            this.SendPacket(ePVPCommand.PVPCMD_CHANGE_ROOM_INFO_REQ, req);
        }

        public void SendCS_StartGame()
        {
            this.SendPacket(ePVPCommand.PVPCMD_START_GAME_REQ, new CS_StartGameReq());
        }

        /// <summary>
        /// False when there is no link to send on.
        /// </summary>
        public bool SendCS_MatchEntrance(byte holeCount, short groupId, int winCount)
        {
            CS_MatchEntranceReq req = new CS_MatchEntranceReq();
            req.m_HoleCount = holeCount;
            req.m_GroupID = groupId;
            req.m_WinCount = winCount;
            this.SendPacket(ePVPCommand.PVPCMD_MATCH_ENTRANCE_REQ, req);
            // The request is kept even when this returns false; a send failing inside closes the
            // link, so IsAlive reports it.
            return this.IsAlive;
        }

        public void SendCS_MatchCancel()
        {
            this.SendPacket(ePVPCommand.PVPCMD_MATCH_CANCEL_REQ, new CS_MatchCancelReq());
        }

        public void SendCS_RetireGame()
        {
            this.SendPacket(ePVPCommand.PVPCMD_RETIRE_GAME_REQ, new CS_RetireGameReq());
        }

        public void SendCS_SendChat(string message)
        {
            CS_RoomChatReq req = new CS_RoomChatReq();
            req.m_Message = message;
            this.SendPacket(ePVPCommand.PVPCMD_ROOM_CHAT_REQ, req);
        }

        public void SendCS_UserShotResult(Vector3 start_pos, Vector3 end_pos, eShotResultType beforeGroundType, eShotResultType groundType, eShotType shotType, int used_buff_index, int used_skill_index, byte used_skill_level, int selected_club_index, int selected_club_detail_type, int selected_ball_index, int consume_gold, byte endgame, List<int> shot_scores, bool use_cheat)
        {
            CS_UserShotResultReq req = new CS_UserShotResultReq();
            req.m_StartPos = new PVector3 { x = start_pos.x, y = start_pos.y, z = start_pos.z };
            req.m_EndPos = new PVector3 { x = end_pos.x, y = end_pos.y, z = end_pos.z };
            req.m_BeforeGroundType = beforeGroundType;
            req.m_GroundType = groundType;
            req.m_ShotType = shotType;
            req.m_UsedBuffIndex = used_buff_index;
            req.m_UsedSkillIndex = used_skill_index;
            req.m_UsedSkillLevel = used_skill_level;
            req.m_ClubIndex = selected_club_index;
            req.m_ClubDetailType = selected_club_detail_type;
            req.m_BallIndex = selected_ball_index;
            req.m_ConsumeGold = consume_gold;
            req.m_EndGame = endgame;
            req.m_ShotScores = shot_scores;
            req.m_UseCheat = use_cheat;
            this.SendPacket(ePVPCommand.PVPCMD_USER_SHOT_RESULT_REQ, req);
        }

        public bool IsAlive
        {
            get
            {
                // The socket must still report connected as well as the link's own flag being
                // alive.
                if (this.m_Connection == null || this.m_Connection.m_Socket == null || !this.m_Connection.m_Socket.Connected)
                {
                    return false;
                }
                return this.m_Connection.IsAlive;
            }
        }
    }
}
