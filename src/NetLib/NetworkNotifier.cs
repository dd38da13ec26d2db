namespace NetLib
{
    /// <summary>
    /// Receives the log lines of a connection.
    /// </summary>
    public delegate void NetworkNotifier(object sender, string msg, int level);
}
