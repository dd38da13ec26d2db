using UnityEngine;
using Shared;

/// <summary>
/// The friendly match room of the PVP lobby.
/// </summary>
public class PVP_FriendlyMatch : MonoBehaviour
{
	public static PVP_FriendlyMatch instance = null;

	public eFriendlyMatchState m_MatchState = eFriendlyMatchState.Nothing;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public eFriendlyMatchState GetMatchState()
	{
		return m_MatchState;
	}

	public const int MAX_SLOT = 4;

	/// <summary>The player in each slot (null when empty), the nickname each slot has an invite out to, and the room's chat.</summary>
	public PVPUserInfoUI_Item[] m_Slots = new PVPUserInfoUI_Item[MAX_SLOT];
	public string[] m_InviteNicknames = new string[MAX_SLOT];
	public string[] m_InviteErrors = new string[MAX_SLOT];
	public System.Collections.Generic.List<string> m_ChatList = new System.Collections.Generic.List<string>();
	public int m_Theme;
	public int m_HoleCount;
	int m_MySlot = -1;

	/// <summary>True when this player is in the room and its master.</summary>
	public bool isMeAndMaster
	{
		get { return m_MySlot >= 0 && m_Slots[m_MySlot] != null && m_Slots[m_MySlot].is_master; }
	}

	public void SetMatchState(eFriendlyMatchState state)
	{
		m_MatchState = state;
	}

	public void SetUserInfo(PVPUserInfoUI_Item item)
	{
		m_Slots[item.slotNum] = item;
		if (item.self)
			m_MySlot = item.slotNum;
	}

	public void SetLeaveUser(int slot)
	{
		m_Slots[slot] = null;
	}

	/// <summary>True when the kicked slot is this player's own: he is out of the room.</summary>
	public bool KickProcess(int slot)
	{
		if (slot != m_MySlot)
			return false;
		m_MySlot = -1;
		m_MatchState = eFriendlyMatchState.Nothing;
		System.Array.Clear(m_Slots, 0, MAX_SLOT);
		CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
		return true;
	}

	public void SetMasterSetting(int slot, int userCode)
	{
		foreach (PVPUserInfoUI_Item item in m_Slots)
			if (item != null)
				item.is_master = item.slotNum == slot && item.userCode == userCode;
	}

	public void SetReadyGame(bool isReady, int slot)
	{
		if (m_Slots[slot] != null)
			m_Slots[slot].is_ready = isReady;
	}

	public void SetThemeChange(int theme, int holeCount)
	{
		m_Theme = theme;
		m_HoleCount = holeCount;
	}

	public void SetThemeChangeByEnumValue(eFieldTheme theme, int holeCount)
	{
		SetThemeChange((int)theme, holeCount);
	}

	public void SetInviteStart(int slot, string nickname)
	{
		m_InviteNicknames[slot] = nickname;
		m_InviteErrors[slot] = null;
	}

	public void InviteEnd(int slot)
	{
		m_InviteNicknames[slot] = null;
	}

	/// <summary>The invite to the slot failed or was turned down: the slot shows why.</summary>
	public void InviteError(int slot, string nickname, string error)
	{
		m_InviteNicknames[slot] = null;
		m_InviteErrors[slot] = string.Format("{0}: {1}", nickname, error);
	}

	/// <summary>A chat line of the room; slot -1 when its writer is not in the room.</summary>
	public void AddChatting(int slot, string chat, eChatMsgType type)
	{
		string nickname = slot >= 0 && m_Slots[slot] != null ? m_Slots[slot].userNickname : string.Empty;
		m_ChatList.Add(type == eChatMsgType.SYSTEM ? chat : string.Format("{0} > {1}", nickname, chat));
	}
}
