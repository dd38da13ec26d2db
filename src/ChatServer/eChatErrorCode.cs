namespace ChatServer
{
	/// <summary>
	/// Result codes of the chat server's replies.
	/// </summary>
	public enum eChatErrorCode
	{
		ERR_NONE = 0,
		ERR_UNKNOWN = 1,
		ERR_LOGIN_DUPPLICATED = 2,
		ERR_CONN_REFUSE_FAILED = 3,
		ERR_CONN_EXCEED_COUNT_LIMITED = 4,
	}
}
