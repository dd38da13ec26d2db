namespace NetLib
{
    /// <summary>
    /// One message on a socket: its sub-id and its text. On the wire: int32 little-endian length of the
    /// rest, int32 little-endian sub-id, UTF-8 message.
    /// </summary>
    public class Packet
    {
        public int m_SUB;
        public string m_Message;

        public Packet(int sub)
        {
            this.m_SUB = sub;
            this.m_Message = string.Empty;
        }

        public Packet(int sub, string message)
        {
            this.m_SUB = sub;
            this.m_Message = message ?? string.Empty;
        }
    }
}
