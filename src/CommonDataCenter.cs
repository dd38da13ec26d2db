using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// The game's shared state for the running session.
/// </summary>
public static class CommonDataCenter
{
	/// <summary>True once a reply has passed validation in this session.</summary>
	public static bool isWebConnect = false;
	/// <summary>Set when a channel connect found the channel linked to another game account.</summary>
	public static bool isChangedChannel = false;
	/// <summary>The notices of the login's notice list, shown in the mailbox.</summary>
	public static List<Shared.NoticeInfo> m_NoticeList = new List<Shared.NoticeInfo>();

	/// <summary>The panel the profile scene returns to, and whose profile it shows.</summary>
	public static string beforePanelName = string.Empty;
	public static string selectUserNickname = string.Empty;

	/// <summary>The running event of the type, or null.</summary>
	public static Shared.EventInfoBase FindEventByType( Shared.eEventType type )
	{
		return m_GlobalEventInfoList.Find( info => info.m_EventType == type );
	}

	/// <summary>How long each server request took.</summary>
	public static List<Shared.PerfHistory> perfHistory = new List<Shared.PerfHistory>();

	public static Shared.UserInfo m_userInfo = null;

	/// <summary>The language code the chat server is told.</summary>
	public static string m_LangCd = string.Empty;

	public static Shared.eGameModeGlobal GameModeGlobal = Shared.eGameModeGlobal.GLOBAL;

	public static JALMETEC_PACKET.SC_GetFriendInfoList m_FriendInfoList = null;

	/// <summary>Sets the language that the UI texts are taken in.</summary>
	public static void SetLanguage( string language )
	{
		Localization.language = language;
	}

	/// <summary>Forgets the session's data, as before a new login.</summary>
	public static void Clear()
	{
		isWebConnect = false;
		perfHistory.Clear();
		m_userInfo = null;
		GameModeGlobal = Shared.eGameModeGlobal.GLOBAL;
		m_FriendInfoList = null;
		m_ConnectedServerIP = string.Empty;
		m_PVPRoomIndex = 0;
		m_PVPEndGame = null;
		m_IsFriendlyInvite = false;
		notifyQueue.Clear();
		m_NoticeList = new List<Shared.NoticeInfo>();
		m_IsWithChallengers = false;
		m_dailyMission = null;
		isChangedChannel = false;
	}

	/// <summary>Tells whether the raw text of a reply is a packet envelope at all.</summary>
	public static Shared.WWWResponseResultType CheckResponseValidation( string text )
	{
		if ( string.IsNullOrEmpty( text ) )
			return Shared.WWWResponseResultType.RESPONSE_EMPTY;
		if ( text.TrimStart().StartsWith( "{" ) == false )
			return Shared.WWWResponseResultType.RESPONSE_NOT_PACKET;
		return Shared.WWWResponseResultType.RESPONSE_VALID;
	}

	/// <summary>The localization key of the message for an invalid reply.</summary>
	public static string WWWResponseErrorCodeToString( Shared.WWWResponseResultType type )
	{
		return type.ToString();
	}

	/// <summary>The items the player owns.</summary>
	public static UserInventory m_Inventory = new UserInventory();

	/// <summary>The character and its equipment as the server last gave it.</summary>
	public static Shared.CharacterInstance m_currentCharacterInstance = new Shared.CharacterInstance();
	public static Shared.CharacterCustomize m_characterCustomize = new Shared.CharacterCustomize();
	static Shared.CharacterInstanceDetail m_characterDetail = null;

	public static List<Shared.PremiumOwnedInfo> m_GlobalPremiumOwnList = new List<Shared.PremiumOwnedInfo>();
	public static List<Shared.EventInfoBase> m_GlobalEventInfoList = new List<Shared.EventInfoBase>();

	public static int GetEXP()
	{
		return m_userInfo.exp;
	}

	public static int GetLevel()
	{
		return m_userInfo.GetLevel();
	}

	public static Shared.CharacterInstanceDetail GetCharacterDetail()
	{
		return m_characterDetail;
	}

	/// <summary>Resolves the equipped slots into the items the character wears: the inventory's own club skin, with its skills, where it holds it.</summary>
	public static void SetCharacterDetailInstance( Shared.CharacterInstance instance )
	{
		m_currentCharacterInstance = instance;
		Shared.CharacterInstanceDetail detail = new Shared.CharacterInstanceDetail();
		if ( instance.club_skin.index != 0 )
		{
			Shared.InventoryItem<Shared.Global_ClubSkinItemInfo, Shared.Global_ClubSkinItemInstance> held = m_Inventory.GetClubSkin( instance.club_skin.seq );
			detail.club_skin_instance = held != null ? held.instance : new Shared.Global_ClubSkinItemInstance { item_index = instance.club_skin.index, item_seq = instance.club_skin.seq };
		}
		foreach ( Shared.CharacterEquipSlot slot in new Shared.CharacterEquipSlot[] { instance.cloth_up, instance.cloth_down, instance.hand, instance.foot } )
		{
			if ( slot.index != 0 )
				detail.costume_item_list.Add( new Shared.Global_ClothesItemInstance { item_index = slot.index, item_seq = slot.seq } );
		}
		m_characterDetail = detail;
	}

	/// <summary>The character's stats (power, mental, impact, control): the sum of what the worn costumes give.</summary>
	public static int[] GetUserStats()
	{
		int[] stats = new int[4];
		foreach ( Shared.ItemInstance worn in GetCharacterDetail().costume_item_list )
		{
			Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> item = m_Inventory.GetClothesItem( worn.item_seq );
			if ( item == null || item.info == null )
				continue;
			stats[ 0 ] += item.info.power;
			stats[ 1 ] += item.info.mental;
			stats[ 2 ] += item.info.impact;
			stats[ 3 ] += item.info.control;
		}
		return stats;
	}

	/// <summary>Sprite names of the grade icons by grade index, and of the level marks by level within a grade.</summary>
	public static string[] gradeIconNames = new string[] { "grade_01", "grade_02", "grade_03", "grade_04" };
	public static string[] gradeLevelNames = new string[] { "grade_lv_00", "grade_lv_01", "grade_lv_02", "grade_lv_03" };
	public static int graphicQualityLevel = 0;
	public static string[] strSpriteNameRanks = new string[] { "rank_01", "rank_02", "rank_03", "rank_04" };

	/// <summary>The player's stage progress, and the licence of the stage last started (0 once the stage map has shown its return).</summary>
	public static Shared.GlobalStageModeData m_GlobalStageModeData = new Shared.GlobalStageModeData();
	public static int m_licence_idx = 0;

	/// <summary>Counts and flags behind the new-item badges of the lobby and the stage map.</summary>
	public static int mail_count = 0;
	public static int achivement_complete_count = 0;
	public static bool isNewShop = false;
	public static bool isPopupPackageMissionFailed = false;

	/// <summary>The player's play tokens (tee pegs), gold and cash.</summary>
	static int m_teepeg = 0;
	static int m_gold = 0;
	static short m_cash = 0;
	public static short GetTEEPEG() { return (short)m_teepeg; }
	public static void SetTEEPEG( int teepeg ) { m_teepeg = teepeg; }
	public static int GetGOLD() { return m_gold; }
	public static void SetGOLD( int gold ) { m_gold = gold; }
	public static short GetCASH() { return m_cash; }
	public static void SetCASH( short cash ) { m_cash = cash; }

	/// <summary>The game about to be played, as its start request set it: mode, bots per map and the players' order, wind and events.</summary>
	public static Shared.eGameMode GameMode = Shared.eGameMode.StageModeGame;
	public static List<List<PVPServer.RoomUserInfo>> m_BotDataList = new List<List<PVPServer.RoomUserInfo>>();
	public static List<int> m_PlayerOrder = new List<int>();
	public static bool isEditingBotData = false;
	public static bool m_IsVsModeSkip = false;
	public static Shared.GameEnvironment game_environment = new Shared.GameEnvironment();
	public static ShotProgress_Secure m_progressGameInfo = new ShotProgress_Secure();
	public static ProgressHoleScore m_progressHoleScore = new ProgressHoleScore();
	public static StageModeData m_StageModeData = new StageModeData();
	public static LastShotInfo m_LastShotInfo = new LastShotInfo();

	/// <summary>Set when the mailbox or the missions popup was opened by the event notices, which go on when it closes.</summary>
	public static bool IsNeedToShowMailbox = false;
	public static bool IsNeedToShowAchievement = false;

	/// <summary>Values the BI logs carry: the top stage cleared, the last stage played and its result, the games played.</summary>
	public static int m_slog_TopClear = 0;
	public static int m_slog_RecentlyStage = 0;
	public static string m_slog_RStageResult = string.Empty;
	public static int m_slog_TotalPlayCnt = 0;
	public static int m_slog_EquipSkin = 0;
	public static SlogCount m_slog_GetStoneLv1 = new SlogCount();
	public static long m_slog_GameSeq = 0;

	/// <summary>The running ticket sale of the kind, or null.</summary>
	public static Shared.EventInfoTicketSale GetTicketEvent( Shared.TicketSaleType type )
	{
		foreach ( Shared.EventInfoBase info in m_GlobalEventInfoList )
		{
			Shared.EventInfoTicketSale sale = info as Shared.EventInfoTicketSale;
			if ( sale != null && sale.m_SaleType == type )
				return sale;
		}
		return null;
	}

	/// <summary>The stage clear events of the steps of a licence.</summary>
	public static List<Shared.EventInfoStageClear> FindStageEventByLicenseIndex( int licenseIndex )
	{
		return FindStageEvents( clear => Shared.GlobalStageModeData.transfer_gameidx( clear.m_StepIndex, Shared.GlobalStageModeData.StageGameDigit.LICENSE ) == licenseIndex );
	}

	static List<Shared.EventInfoStageClear> FindStageEvents( System.Predicate<Shared.EventInfoStageClear> match )
	{
		List<Shared.EventInfoStageClear> list = new List<Shared.EventInfoStageClear>();
		foreach ( Shared.EventInfoBase info in m_GlobalEventInfoList )
		{
			Shared.EventInfoStageClear clear = info as Shared.EventInfoStageClear;
			if ( clear != null && match( clear ) )
				list.Add( clear );
		}
		return list;
	}

	/// <summary>The lobby's state kept between its visits: badges, counts and what opens on entry.</summary>
	public static int appointGameIndex = 0;
	public static bool isNewEvent = false;
	public static bool isPopupPackageMainEntered = false;
	public static JALMETEC_PACKET.SC_SocialAttendance m_SocialAttendance = null;
	public static bool is_SocialAttendancePass = false;

	/// <summary>The store review: done once, asked after enough games.</summary>
	public static bool m_alreadyDidReview = false;
	public static int m_playGameCount = 0;

	/// <summary>The lobby chat's lines, newest last.</summary>
	public static List<string> m_ChatList = new List<string>();

	public static void ClearChatList()
	{
		m_ChatList.Clear();
	}

	/// <summary>A game that was left unfinished and is to be gone on with when the lobby opens.</summary>
	public static Shared.eTransitSceneType m_TransitSceneType = Shared.eTransitSceneType.NONE;

	/// <summary>Goes on with the unfinished game, once: its scene is loaded.</summary>
	public static void TransitScene()
	{
		if ( m_TransitSceneType == Shared.eTransitSceneType.NONE || m_TransitSceneType == Shared.eTransitSceneType.MAIN_LOBBY )
			return;
		m_TransitSceneType = Shared.eTransitSceneType.NONE;
		SceneChanger.instance.LoadLevel( "Scene_InGameGlobal" );
	}

	public static void SendPKGetUserClothesItemList( System.Action onLoaded ) { SendPKGetUserItemList( Shared.eGlobal_ItemType.CLOTHES, onLoaded ); }
	public static void SendPKGetUserClothesDrawItemList() { SendPKGetUserItemList( Shared.eGlobal_ItemType.CLOTHES_DRAW, null ); }
	public static void SendPKGetUserClothesPackItemList() { SendPKGetUserItemList( Shared.eGlobal_ItemType.CLOTHE_PACK, null ); }
	public static void SendPKGetUserBeautyItemList() { SendPKGetUserItemList( Shared.eGlobal_ItemType.BEAUTY, null ); }
	public static void SendPKGetUserBuffItemList() { SendPKGetUserItemList( Shared.eGlobal_ItemType.BUFF, null ); }
	public static void SendPKGetUserBallItemList() { SendPKGetUserItemList( Shared.eGlobal_ItemType.BALL, null ); }
	public static void SendPKGetUserBaseClubItemList() { SendPKGetUserItemList( Shared.eGlobal_ItemType.BASE_CLUB, null ); }
	public static void SendPKGetUserClubSkinItemList() { SendPKGetUserItemList( Shared.eGlobal_ItemType.CLUB_SKIN, null ); }

	/// <summary>Asks the server for the player's items of a kind; they replace that kind in m_Inventory, then onLoaded runs.</summary>
	static void SendPKGetUserItemList( Shared.eGlobal_ItemType itemType, System.Action onLoaded )
	{
		JALMETEC_PACKET.CS_GetUserItemList spacket = new JALMETEC_PACKET.CS_GetUserItemList();
		spacket.itemType = (byte)itemType;

		string json = LitJson.JsonMapper.ToPacketJson( spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD );
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "ITEM/GetUserItemList.aspx", json, www => RECEIVE_USER_ITEM_LIST( www, itemType, onLoaded ), false );
	}

	static System.Collections.IEnumerator RECEIVE_USER_ITEM_LIST( WWW www, Shared.eGlobal_ItemType itemType, System.Action onLoaded )
	{
		yield return www;

		if ( www.error != null )
			yield break;

		JALMETEC_PACKET.SC_GetUserItemList spacket = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_GetUserItemList>( www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD );
		if ( spacket == null )
			yield break;

		if ( spacket.error_info.error_code != Shared.eErrorCode.SUCCESS )
		{
			PacketManager.Instance.SendErrorReport( spacket.error_info );
			yield break;
		}

		m_Inventory.SetItemList( itemType, spacket.items );
		foreach ( Shared.Global_ClubSkinItemInstance skin in spacket.club_skins )
			m_Inventory.AddClubSkinFromInstance( skin, false );
		if ( onLoaded != null )
			onLoaded();
	}
	// The game in play: what the stage start leaves for the in-game scene, and what the game keeps.
	public static GameDataProvider Provider = new GameDataProvider();
	public static bool m_shot_progressed = true;
	public static BattleGameType m_BattleGameType = BattleGameType.MATCH;
	public static List<PVPUserInfoUI_Item> m_PVPUserInfoUI_ItemList = new List<PVPUserInfoUI_Item>();
	public static SortedDictionary<int, int> m_PVPPrevGradeList = new SortedDictionary<int, int>();
	public static List<GenericItemInfo> new_reward = new List<GenericItemInfo>();
	public static AbilityData abilityData = new AbilityData();
	public static string DistanceUnit = "m";
	public static int m_slog_GameRank;

	/// <summary>The bonus of that kind the player has now (equipment, events and skills in use).</summary>
	public static float GetBonusVars( eEnchantBonusType type )
	{
		return abilityData.GetBonus( type );
	}

	public static float GetAbility( eAbility ability )
	{
		return abilityData.GetStat( ability );
	}

	public static void AddAbility( AbilityHelper.AbilityValue value )
	{
		abilityData.Add( value );
	}

	public static void RemoveAbility( AbilityHelper.AbilityValue value )
	{
		abilityData.Remove( value );
	}

	/// <summary>The events of the step (the clear rewards of a stage event).</summary>
	public static List<EventInfoStageClear> FindStageEventByStepIndex( int step )
	{
		return FindStageEvents( clear => clear.m_StepIndex == step );
	}

	public static MainData m_Main = new MainData();

	public static void SetEXP( int exp )
	{
		m_userInfo.exp = exp;
	}


	// The PVP link's room and game.
	public static string m_ConnectedServerIP = string.Empty;
	public static long m_ConnectedRoomIndex, m_ConnectedGameIndex, m_PVPRoomIndex;
	public static PVPModeData m_PVPModeData = new PVPModeData();
	public static PVPServer.SC_EndGameNotiAll m_PVPEndGame = null;
	public static PVPServer.eRoomGameState m_PVPState = PVPServer.eRoomGameState.READY;
	public static bool m_IsFriendlyInvite, m_IsReconnect, m_IsGetResultInGame;
	public static int m_PVPLimitTime, m_TotalHoleCount;
	public static System.DateTime m_PVPLimitDateTime;
	public static List<PVPServer.RoomUserInfo> m_PVPBotDataCachingList = new List<PVPServer.RoomUserInfo>();
	public static TransitSceneData m_TransitSceneData = new TransitSceneData();
	/// <summary>The player's end-hole records (PVPServer.SC_UserEndHoleNotiAll) of the running PVP game.</summary>
	public static System.Collections.ArrayList arrMyEndHoleScore = new System.Collections.ArrayList();
	/// <summary>The key of the profile image URLs the servers send encrypted.</summary>
	public static string m_infoAsy = string.Empty;
	/// <summary>Server-wide brag notices waiting to be shown at the top.</summary>
	public static Queue<string> notifyQueue = new Queue<string>();

	/// <summary>The PVP packets of a running game that nothing else handles, for the game to read.</summary>
	public static Queue<NetLib.Packet> m_PvpPacketQueue = new Queue<NetLib.Packet>();

	public static void PvpPacketProcessFunc( NetLib.Packet packet )
	{
		m_PvpPacketQueue.Enqueue( packet );
	}

	/// <summary>Goes (back) to the PVP lobby.</summary>
	public static void TransitScenePVPMode()
	{
		GameModeGlobal = Shared.eGameModeGlobal.PVP;
		SceneChanger.instance.LoadLevel( "Scene_PVPMainGlobal" );
	}


	/// <summary>Set when the player comes back to the PVP lobby from a challengers' room.</summary>
	public static bool m_IsWithChallengers = false;
	/// <summary>The PVP daily missions and when the server next renews them.</summary>
	public static List<Shared.MissionDailyUserData> m_dailyMission = null;
	public static System.DateTime m_refresh_datetime;
	/// <summary>Set when the PVP lobby is to open its mission popup on its next badge check.</summary>
	public static bool IsNeedToShowPVPAchievement = false;
}
