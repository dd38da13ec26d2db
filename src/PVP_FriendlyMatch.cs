using System.Collections;
using System.Collections.Generic;
using JALMETEC_PACKET;
using LitJson;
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

	/// <summary>The room's state; the friendly match info opening asks for the player's streak.</summary>
	public void SetMatchState(eFriendlyMatchState state)
	{
		m_MatchState = state;
		if (state == eFriendlyMatchState.MatchInfo)
		{
			string packet = JsonMapper.ToPacketJson(new CS_GetFriendlyMatchInfo(), PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "FRIENDLY/GetFriendlyMatchInfo.aspx", packet, GetFriendlyMatchInfoResponseFunc);
		}
	}

	/// <summary>The streak fills the info panel, and the streak popup shows it: the wins in a row, or the lost streak to win back.</summary>
	IEnumerator GetFriendlyMatchInfoResponseFunc(WWW www)
	{
		yield return www;
		if (www.error != null)
			yield break;
		SC_GetFriendlyMatchInfo packet = JsonMapper.ToPacketObject<SC_GetFriendlyMatchInfo>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		if (packet == null || packet.error_info.error_code != eErrorCode.SUCCESS)
			yield break;
		List<FriendlyMatchRecord> records = packet.friendlyMatchRecord;
		bool lost = records.Count > 0 && records[records.Count - 1].curWin < 0;
		bool isFreeRecover = packet.isFreeRecover == 1;
		matchInfo.SetData(lost, packet.curWinGame, packet.rewardItemIndex, packet.rewardItemQty, packet.recoverTrophyCount, isFreeRecover, records);
		int lostWins = lost && records.Count > 1 ? records[records.Count - 2].curWin : 0;
		PanelManager.GetPanel("Popup_WinStreak").GetComponent<PVP_Popup_WinStreak>().SetData(lostWins, lost ? -1 : packet.curWinGame, isFreeRecover, packet.recoverTrophyCount);
		PanelManager.ShowPanel("Popup_WinStreak", true);
	}

	public void SetUserInfo(PVPUserInfoUI_Item item)
	{
		m_Slots[item.slotNum] = item;
		if (item.self)
			m_MySlot = item.slotNum;
		ShowSeats();
	}

	public void SetLeaveUser(int slot)
	{
		m_Slots[slot] = null;
		ShowSeats();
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
		ShowSeats();
	}

	public void SetReadyGame(bool isReady, int slot)
	{
		if (m_Slots[slot] != null)
			m_Slots[slot].is_ready = isReady;
		if (slot < userInfos.Length)
			userInfos[slot].SetReady(isReady);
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
		if (slot < inviteSlots.Length)
			inviteSlots[slot].InviteStart(slot);
	}

	/// <summary>The invite to the slot is over: accepted (the friend came in) or run out; the friend's row can invite again.</summary>
	public void InviteEnd(int slot, bool isAccepted = true)
	{
		m_InviteNicknames[slot] = null;
		if (slot < inviteSlots.Length)
			inviteSlots[slot].InviteEnd();
		if (m_InviteIndexes[slot] >= 0 && m_InviteIndexes[slot] < friendItems.Length)
			friendItems[m_InviteIndexes[slot]].ChangeButtonState(USER_STATUS.US_LOBBY);
		m_InviteIndexes[slot] = -1;
	}

	/// <summary>The invite to the slot failed or was turned down: the slot shows why, and so does the friend's row.</summary>
	public void InviteError(int slot, string nickname, string error)
	{
		m_InviteNicknames[slot] = null;
		m_InviteErrors[slot] = string.Format("{0}: {1}", nickname, error);
		if (slot < inviteSlots.Length)
			inviteSlots[slot].InviteEnd();
		if (m_InviteIndexes[slot] >= 0 && m_InviteIndexes[slot] < friendItems.Length)
			friendItems[m_InviteIndexes[slot]].InviteError(error);
		m_InviteIndexes[slot] = -1;
	}

	/// <summary>A chat line of the room; slot -1 when its writer is not in the room.</summary>
	public void AddChatting(int slot, string chat, eChatMsgType type)
	{
		string nickname = slot >= 0 && m_Slots[slot] != null ? m_Slots[slot].userNickname : string.Empty;
		m_ChatList.Add(type == eChatMsgType.SYSTEM ? chat : string.Format("{0} > {1}", nickname, chat));
	}

	/// <summary>
	/// The room's widgets: a player card and an invite slot for each seat, the friend rows to invite from, the win streak
	/// panel, the ready button of the players and the master's buttons (the start and the hole counts).
	/// </summary>
	public PVP_FriendlyUserInfo[] userInfos = new PVP_FriendlyUserInfo[0];
	public PVP_FriendlyMatchSlot[] inviteSlots = new PVP_FriendlyMatchSlot[0];
	public PVP_FriendItem[] friendItems = new PVP_FriendItem[0];
	public GameObject friendListObject;
	public PVP_FriendlyMatchInfo matchInfo;
	public UIScrollBar streakScrollBar;
	public int streakCount;
	public int failedProductionIndex = -1;
	public GameObject readyButton;
	public GameObject masterButtons;

	/// <summary>The friend row each seat's invite went out from (-1 for none).</summary>
	int[] m_InviteIndexes = new int[] { -1, -1, -1, -1 };

	/// <summary>An empty room: no players, invites or chat, the seats shown empty.</summary>
	public void Initialize()
	{
		System.Array.Clear(m_Slots, 0, MAX_SLOT);
		System.Array.Clear(m_InviteNicknames, 0, MAX_SLOT);
		System.Array.Clear(m_InviteErrors, 0, MAX_SLOT);
		m_InviteIndexes = new int[] { -1, -1, -1, -1 };
		m_ChatList.Clear();
		m_MySlot = -1;
		failedProductionIndex = -1;
		if (friendListObject != null)
			friendListObject.SetActive(false);
		if (matchInfo != null)
			matchInfo.InfoInitialize();
		ShowSeats();
	}

	/// <summary>Each seat shows its player's card, or an empty slot that the room's master can invite into.</summary>
	void ShowSeats()
	{
		readyButton.SetActive(m_MySlot >= 0 && !isMeAndMaster);
		masterButtons.SetActive(isMeAndMaster);
		for (int i = 0; i < userInfos.Length && i < MAX_SLOT; i++)
		{
			PVPUserInfoUI_Item item = m_Slots[i];
			userInfos[i].gameObject.SetActive(item != null);
			if (i < inviteSlots.Length)
			{
				inviteSlots[i].gameObject.SetActive(item == null);
				inviteSlots[i].SetData(i, isMeAndMaster);
			}
			if (item == null)
				continue;
			RoomStatusTextType type = item.is_master ? RoomStatusTextType.MASTER : (item.is_ready ? RoomStatusTextType.READY : RoomStatusTextType.WAITING);
			int winCount = item.stat.Count > 1 ? item.stat[1] : 0;
			userInfos[i].Init(m_MatchState, i, item.self, item.userNickname, Shared.UserInfo.GetLevelByExp(item.exp), item.prizeMoney, winCount, type);
		}
	}

	/// <summary>The empty seat was tapped: the rows open on the player's friends to invite one of them into it (a row whose invite is out stays so).</summary>
	public void InviteFriend(int slot)
	{
		List<FriendInfo> friends = CommonDataCenter.m_FriendInfoList != null ? CommonDataCenter.m_FriendInfoList.friendInfoList : new List<FriendInfo>();
		for (int i = 0; i < friendItems.Length; i++)
		{
			friendItems[i].gameObject.SetActive(i < friends.Count);
			if (i < friends.Count)
				friendItems[i].SetData(i, slot, friends[i].pvpRank, friends[i].nickName, System.Array.IndexOf(m_InviteIndexes, i) >= 0 ? USER_STATUS.US_INVITE : friends[i].userStatus);
		}
		if (friendListObject != null)
			friendListObject.SetActive(true);
	}

	public void OnClick_Ready()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PVPConnector.Instance.SendReadyGame();
	}

	/// <summary>The master starts the game once the others are ready.</summary>
	public void OnClick_Start()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PVPConnector.Instance.SendStartGame();
	}

	/// <summary>The master chooses how many holes the game has, in the room's theme.</summary>
	public void OnClick_HoleCount(int holeCount)
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PVPConnector.Instance.SendChangeRoomInfo(CommonDataCenter.Provider.GetThemeCode(), holeCount);
	}

	/// <summary>The friend of the row was invited into the seat.</summary>
	public void SetInviteIndex(int index, int slot)
	{
		m_InviteIndexes[slot] = index;
	}

	/// <summary>A lost streak was won back: its failed production ends and the next win's reward is kept.</summary>
	public void SetRecover(int rewardItemQty, int recoverTrophyCount, bool isFreeRecover, int nextRewardQty)
	{
		failedProductionIndex = -1;
		m_NextRewardQty = nextRewardQty;
	}

	/// <summary>The streak's reward after the next win.</summary>
	public int m_NextRewardQty;
}
