/// <summary>
/// Who a chat line is from: the system, this player or another.
/// </summary>
public enum eChatMsgType
{
	SYSTEM = 0,
	SELF,
	OTHER_USER,
}
