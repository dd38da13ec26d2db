using UnityEngine;

/// <summary>
/// The lobby's chat panel. The lobby is told of each message it receives, to show the chat
/// button's notice while the panel is closed.
/// </summary>
public class Panel_LobbyChat : MonoBehaviour
{
	private System.Action m_recvChatMsgFunc = null;

	public void setRecvChatMsgFunc(System.Action recvChatMsgFunc)
	{
		m_recvChatMsgFunc = recvChatMsgFunc;
	}

	/// <summary>The lines shown, oldest first, each with who it is from.</summary>
	public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<eChatMsgType, string>> m_ChatList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<eChatMsgType, string>>();

	public void AddChatMSG(string msg, eChatMsgType type)
	{
		m_ChatList.Add(new System.Collections.Generic.KeyValuePair<eChatMsgType, string>(type, msg));
		if (m_recvChatMsgFunc != null)
			m_recvChatMsgFunc();
	}
}
