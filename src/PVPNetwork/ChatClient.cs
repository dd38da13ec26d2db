namespace PVPNetwork
{
    using ChatServer;
    using NetLib;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Queues packets received on the network thread so the Unity main thread can drain them one at
    /// a time.
    /// </summary>
    public class ChatClient : Client
    {
        private Queue<Packet> m_PacketQueue;
        public Action m_DisconnectEvent;

        public ChatClient()
        {
            this.m_PacketQueue = new Queue<Packet>();
        }

        public static void WriteLog(object sender, string msg, int level)
        {
            NSUtils.Log(string.Format("ChatClient.WriteLog... From: {0}, Msg: {1}", sender.ToString(), msg), eHTMLColor.red, 13);
        }

        /// <summary>
        /// Clears the connection first, so IsAlive and both SendPacket overloads treat the client
        /// as down before any disconnect handler runs.
        /// </summary>
        public void Disconnected()
        {
            this.m_Connection = null;

            NSUtils.Log("ChatClient.Disconnected�� ȣ���Ǿ���..", eHTMLColor.red, 13);

            if (this.m_DisconnectEvent != null)
            {
                this.m_DisconnectEvent();
            }
        }

        /// <summary>
        /// Returns null when the queue is empty; the count is checked before taking the lock, so
        /// callers must also tolerate a null after a concurrent dequeue race.
        /// </summary>
        public Packet GetPacketFromQueue()
        {
            if (this.m_PacketQueue.Count == 0)
            {
                return null;
            }
            lock (this.m_PacketQueue)
            {
                return this.m_PacketQueue.Dequeue();
            }
        }

        /// <summary>
        /// Runs on the receive side and also when called directly by ChatConnector.OnDisconnected;
        /// the lock keeps Enqueue and Dequeue from interleaving.
        /// </summary>
        protected internal override void ProcessPacket(Packet packet)
        {
            lock (this.m_PacketQueue)
            {
                this.m_PacketQueue.Enqueue(packet);
            }
        }
        /// <summary>
        /// When encrypt is false an empty key is passed to BuildPacket; compression is chosen by
        /// the caller rather than taken from PacketManager.
        /// </summary>
        public void SendPacket(ChatPacket.SUB sub, object messageObj, bool encrypt, bool compress)
        {
            if (this.m_Connection != null)
            {
                // A failed Send is ignored here; liveness is detected later through IsAlive and
                // the heartbeat timer.
                Packet packet = ChatPacket.BuildPacket((int)sub, messageObj, encrypt == true ? PacketManager.Instance.asy : "", compress);
                if (!this.m_Connection.Send(packet))
                {
                }
            }
        }

        /// <summary>
        /// Uses the shared session key and compression setting, so it should only be used after
        /// authentication has given PacketManager those values.
        /// </summary>
        public void SendPacket(ChatPacket.SUB sub, object messageObj)
        {
            if (this.m_Connection != null)
            {
                Packet packet = ChatPacket.BuildPacket((int)sub, messageObj, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
                if (!this.m_Connection.Send(packet))
                {
                }
            }
        }

        public void SendCS_KeepConnection()
        {
            CS_KeepAliveReq req = new CS_KeepAliveReq();
            this.SendPacket(ChatPacket.SUB.CS_KeepAliveReq, req);
        }

        /// <summary>
        /// Authentication is sent unencrypted and uncompressed, unlike every other request, because
        /// it is the first packet on a fresh socket.
        /// </summary>
        public void SendCS_Authentification(int ChannelID)
        {
            long access_token = PacketManager.Instance.accessToken;
            CS_AuthentificationReq req = new CS_AuthentificationReq();
            req.m_SharedNode = PacketManager.Instance.sharedNode;
            req.m_AccessToken = access_token;
            req.m_ChannelID = ChannelID;
            req.m_LangCode = CommonDataCenter.m_LangCd;
            this.SendPacket(ChatPacket.SUB.CS_AuthentificationReq, req, false, false);
        }

        public void SendCS_SendMainChat(string message)
        {
            CS_SendChatReq req = new CS_SendChatReq();
            req.m_Message = message;
            this.SendPacket(ChatPacket.SUB.CS_SendChatReq, req);
        }

        public void SendCS_EnterChannel(int ChannelID)
        {
            CS_EnterChannelReq req = new CS_EnterChannelReq();
            req.m_ChannelID = ChannelID;
            req.m_LangCode = CommonDataCenter.m_LangCd;

            this.SendPacket(ChatPacket.SUB.CS_EnterChannelReq, req);
        }

        /// <summary>
        /// Overwrites the caller's userName with the local player's nickname, so any name set by
        /// the caller is discarded.
        /// </summary>
        public void SendCS_UserNotify(ChatServer.UserNotifyClass notify)
        {
            CS_UserNotify req = new CS_UserNotify();
            notify.userName = CommonDataCenter.m_userInfo.gameNick;
            req.userNotify = notify;

            this.SendPacket(ChatPacket.SUB.CS_UserNotify, req);
        }

        /// <summary>
        /// A live socket is required before the connection's own IsAlive flag is consulted; a null
        /// connection or socket reads as not alive.
        /// </summary>
        public bool IsAlive
        {
            get
            {
                if (this.m_Connection == null || this.m_Connection.m_Socket == null || !this.m_Connection.m_Socket.Connected)
                {
                    return false;
                }
                return this.m_Connection.IsAlive;
            }
        }
    }
}
