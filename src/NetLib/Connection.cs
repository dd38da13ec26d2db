namespace NetLib
{
    using System;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// A TCP link: frames packets out, and receives them on a thread of its own, handing each to its
    /// client and reporting when the link closes.
    /// </summary>
    public class Connection
    {
        public Socket m_Socket;
        public event NetworkNotifier NotiEvent;

        private readonly Client m_Client;
        private readonly Action m_OnConnected;
        private readonly Action m_OnDisconnected;
        private readonly object m_SendLock = new object();
        private volatile bool m_Alive;
        private int m_Closed;

        public Connection(Socket socket, Client client, Action onConnected, Action onDisconnected)
        {
            this.m_Socket = socket;
            this.m_Client = client;
            this.m_OnConnected = onConnected;
            this.m_OnDisconnected = onDisconnected;
            // A socket missing or not connected makes Send return false from the start.
            this.m_Alive = socket != null && socket.Connected;
        }

        public bool IsAlive
        {
            get { return this.m_Alive; }
        }

        /// <summary>
        /// The receive thread starts before onConnected runs, so packets can reach the client
        /// before that callback; as a background thread it doesn't keep the process alive.
        /// </summary>
        internal void Start()
        {
            Thread thread = new Thread(this.ReceiveLoop);
            thread.IsBackground = true;
            thread.Name = "NetLib.Connection";
            thread.Start();
            if (this.m_OnConnected != null)
            {
                this.m_OnConnected();
            }
        }

        public bool Send(Packet packet)
        {
            if (!this.m_Alive)
            {
                return false;
            }
            byte[] message = Encoding.UTF8.GetBytes(packet.m_Message ?? string.Empty);
            // Frame: 4-byte length of sub id plus text, 4-byte sub id, then UTF-8 text, in the
            // machine's byte order. "abc" gives length 7 and an 11-byte frame.
            byte[] frame = new byte[8 + message.Length];
            BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), 4 + message.Length);
            BitConverter.TryWriteBytes(new Span<byte>(frame, 4, 4), packet.m_SUB);
            Buffer.BlockCopy(message, 0, frame, 8, message.Length);
            try
            {
                // The lock keeps frames from several threads from interleaving; the loop covers a
                // Send that writes only part.
                lock (this.m_SendLock)
                {
                    int sent = 0;
                    while (sent < frame.Length)
                    {
                        sent += this.m_Socket.Send(frame, sent, frame.Length - sent, SocketFlags.None);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                this.Notify("Send failed: " + e.Message, 2);
                // A failed send ends the link.
                this.Close();
                return false;
            }
        }

        private void ReceiveLoop()
        {
            byte[] header = new byte[8];
            try
            {
                while (this.m_Alive)
                {
                    if (!this.ReadExactly(header, 4))
                    {
                        break;
                    }
                    int length = BitConverter.ToInt32(header, 0);
                    // A length below 4 cannot hold the sub id, so it ends the link; the header
                    // buffer is reused for the sub id.
                    if (length < 4 || !this.ReadExactly(header, 4))
                    {
                        break;
                    }
                    int sub = BitConverter.ToInt32(header, 0);
                    byte[] message = new byte[length - 4];
                    if (!this.ReadExactly(message, message.Length))
                    {
                        break;
                    }
                    // ProcessPacket runs on this receive thread, not the caller's.
                    this.m_Client.ProcessPacket(new Packet(sub, Encoding.UTF8.GetString(message)));
                }
            }
            catch (Exception e)
            {
                this.Notify("Receive ended: " + e.Message, 1);
            }
            // Every way out of the loop, clean or failing, closes the link.
            this.Close();
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = this.m_Socket.Receive(buffer, read, count - read, SocketFlags.None);
                // Zero bytes means the peer closed; the frame cannot finish.
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        internal void Close()
        {
            // Close runs its body once only, even when send and receive fail together.
            if (Interlocked.Exchange(ref this.m_Closed, 1) != 0)
            {
                return;
            }
            // The close is reported before the link reads as dead, so a client that polls IsAlive
            // already holds the report when it sees the link down.
            if (this.m_OnDisconnected != null)
            {
                this.m_OnDisconnected();
            }
            this.m_Alive = false;
            try
            {
                this.m_Socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            this.m_Socket.Close();
        }

        private void Notify(string msg, int level)
        {
            // A local copy, so an unsubscribe between the check and the call cannot leave it null.
            NetworkNotifier handler = this.NotiEvent;
            if (handler != null)
            {
                handler(this, msg, level);
            }
        }
    }
}
