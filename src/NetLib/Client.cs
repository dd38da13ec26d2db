namespace NetLib
{
    /// <summary>
    /// The client side of a socket link: it owns the connection and gets every packet received on it.
    /// </summary>
    public class Client
    {
        protected Connection m_Connection;

        public void SetConnection(Connection connection)
        {
            this.m_Connection = connection;
        }

        /// <summary>
        /// Starts receiving on the connection's own thread.
        /// </summary>
        public void Listen()
        {
            if (this.m_Connection != null)
            {
                this.m_Connection.Start();
            }
        }

        /// <summary>
        /// Closes the link; the connection's disconnect handler runs, as for a close from the far end.
        /// The socket is never reused.
        /// </summary>
        public void Disconnect(bool reuseSocket)
        {
            if (this.m_Connection != null)
            {
                this.m_Connection.Close();
            }
        }

        /// <summary>
        /// Called on the receiving thread for each packet.
        /// </summary>
        protected internal virtual void ProcessPacket(Packet packet)
        {
        }
    }
}
