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
}
