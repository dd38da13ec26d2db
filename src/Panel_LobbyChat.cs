using UnityEngine;

/// <summary>
/// The lobby's chat panel: the lines of the player's chat channel, the line typed in its input sent
/// to the channel, and the channel changed to the one typed. It hears the chat from the scene's start,
/// and tells the lobby of each message it receives, to show the chat button's notice while the panel
/// is closed.
/// </summary>
public class Panel_LobbyChat : MonoBehaviour
{
	public UIInput chatInput;
	public UIInput channelInput;

	private System.Action m_recvChatMsgFunc = null;

	void Awake()
	{
		ChatConnector.AddProcessCallBack(ProcessPacket);
	}

	void OnDestroy()
	{
		ChatConnector.RemoveProcessCallBack(ProcessPacket);
	}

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

	/// <summary>
	/// A chat broadcast ("[CHAT]\t&lt;line&gt;\t..." from a player, "[System] &lt;text&gt;" from the
	/// server) is shown; an entered channel is kept for the reconnects.
	/// </summary>
	private void ProcessPacket(NetLib.Packet packet)
	{
		if (packet.m_SUB == (int)ChatServer.ChatPacket.SUB.SC_BroadcastChatNotiAll)
		{
			ChatServer.SC_BroadcastChatNotiAll chat = LitJson.JsonMapper.ToPacketObject<ChatServer.SC_BroadcastChatNotiAll>(packet.m_Message, string.Empty, false, false);
			if (chat.m_Message.StartsWith("[CHAT]\t"))
				AddChatMSG(chat.m_Message.Split('\t')[1], chat.m_Nickname == CommonDataCenter.m_userInfo.gameNick ? eChatMsgType.SELF : eChatMsgType.OTHER_USER);
			else if (chat.m_Message.StartsWith("[System]"))
				AddChatMSG(chat.m_Message.Substring("[System]".Length + 1), eChatMsgType.SYSTEM);
		}
		else if (packet.m_SUB == (int)ChatServer.ChatPacket.SUB.SC_EnterChannelRes)
		{
			ChatServer.SC_EnterChannelRes res = LitJson.JsonMapper.ToPacketObject<ChatServer.SC_EnterChannelRes>(packet.m_Message, PacketManager.Instance.asy, PacketManager.Instance.compressCD, false);
			if (res.m_ErrorCode == ChatServer.eChatErrorCode.ERR_NONE)
				ChatConnector.Instance.m_RecentlyChannelID = res.m_ChannelID;
		}
	}

	public void OnBtn_Send()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		if (!string.IsNullOrEmpty(chatInput.value))
			ChatConnector.Instance.SendMainChat(chatInput.value);
		chatInput.value = string.Empty;
	}

	public void OnBtn_Channel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		int channel;
		if (int.TryParse(channelInput.value, out channel))
			ChatConnector.Instance.SendCS_EnterChannel(channel);
	}
}
