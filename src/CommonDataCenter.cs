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
		m_IsWithChallengers = false;
		m_dailyMission = null;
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

	/// <summary>Resolves the equipped slots into the items the character wears.</summary>
	public static void SetCharacterDetailInstance( Shared.CharacterInstance instance )
	{
		m_currentCharacterInstance = instance;
		Shared.CharacterInstanceDetail detail = new Shared.CharacterInstanceDetail();
		if ( instance.club_skin.index != 0 )
			detail.club_skin_instance = new Shared.Global_ClubSkinItemInstance { item_index = instance.club_skin.index, item_seq = instance.club_skin.seq };
		foreach ( Shared.CharacterEquipSlot slot in new Shared.CharacterEquipSlot[] { instance.cloth_up, instance.cloth_down, instance.hand, instance.foot } )
		{
			if ( slot.index != 0 )
				detail.costume_item_list.Add( new Shared.ItemInstance { item_index = slot.index, item_seq = slot.seq } );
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
	// The game in play: what the stage start leaves for the in-game scene, and what the game keeps.
	public static GlobalStageModeData m_GlobalStageModeData = new GlobalStageModeData();
	public static GameDataProvider Provider = new GameDataProvider();
	public static GameEnvironment game_environment = new GameEnvironment();
	public static ShotProgress_Secure m_progressGameInfo = new ShotProgress_Secure();
	public static ProgressHoleScore m_progressHoleScore = new ProgressHoleScore();
	public static bool m_shot_progressed = true;
	public static eGameMode GameMode = eGameMode.StageModeGame;
	public static BattleGameType m_BattleGameType = BattleGameType.MATCH;
	public static List<PVPUserInfoUI_Item> m_PVPUserInfoUI_ItemList = new List<PVPUserInfoUI_Item>();
	public static List<int> m_PlayerOrder = new List<int>();
	public static SortedDictionary<int, int> m_PVPPrevGradeList = new SortedDictionary<int, int>();
	public static List<List<RoomUserInfo>> m_BotDataList = new List<List<RoomUserInfo>>();
	public static List<GenericItemInfo> new_reward = new List<GenericItemInfo>();
	public static AbilityData abilityData = new AbilityData();
	public static bool isEditingBotData = false;
	public static string DistanceUnit = "m";
	public static int m_slog_TopClear, m_slog_RecentlyStage, m_slog_TotalPlayCnt, m_slog_GameRank, m_slog_EquipSkin;
	public static string m_slog_RStageResult = string.Empty;
	public static SlogCount m_slog_GetStoneLv1 = new SlogCount();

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
		return m_StageEventList.FindAll( e => e.m_StepIndex == step );
	}
	public static List<EventInfoStageClear> m_StageEventList = new List<EventInfoStageClear>();

	public static bool isNewShop = false;
	public static MainData m_Main = new MainData();

	public static void SetEXP( int exp )
	{
		m_userInfo.exp = exp;
	}

	// The player's tee pegs, gold and cash, as the server last gave them.
	static int s_teepeg, s_gold, s_cash;
	public static int GetTEEPEG() { return s_teepeg; }
	public static int GetGOLD() { return s_gold; }
	public static int GetCASH() { return s_cash; }
	public static void SetTEEPEG( int value ) { s_teepeg = value; }
	public static void SetGOLD( int value ) { s_gold = value; }
	public static void SetCASH( int value ) { s_cash = value; }

	// The PVP link's room and game.
	public static string m_ConnectedServerIP = string.Empty;
	public static long m_ConnectedRoomIndex, m_ConnectedGameIndex, m_PVPRoomIndex;
	public static PVPModeData m_PVPModeData = new PVPModeData();
	public static PVPServer.SC_EndGameNotiAll m_PVPEndGame = null;
	public static PVPServer.eRoomGameState m_PVPState = PVPServer.eRoomGameState.READY;
	public static bool m_IsFriendlyInvite, m_IsReconnect, m_IsGetResultInGame;
	public static int m_PVPLimitTime, m_TotalHoleCount;
	public static System.DateTime m_PVPLimitDateTime;
	public static List<Shared.RoomUserInfo> m_PVPBotDataCachingList = new List<Shared.RoomUserInfo>();
	public static TransitSceneData m_TransitSceneData = new TransitSceneData();
	public static LastShotInfo m_LastShotInfo = new LastShotInfo();
	/// <summary>The player's end-hole records (PVPServer.SC_UserEndHoleNotiAll) of the running PVP game.</summary>
	public static System.Collections.ArrayList arrMyEndHoleScore = new System.Collections.ArrayList();
	public static long m_slog_GameSeq;
	/// <summary>The key of the profile image URLs the servers send encrypted.</summary>
	public static string m_infoAsy = string.Empty;
	/// <summary>Server-wide brag notices waiting to be shown at the top.</summary>
	public static Queue<string> notifyQueue = new Queue<string>();
	public static int achivement_complete_count = 0;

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

	/// <summary>The panel the profile scene returns to, and whose profile it shows.</summary>
	public static string beforePanelName = string.Empty;
	public static string selectUserNickname = string.Empty;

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

	/// <summary>Set when the player comes back to the PVP lobby from a challengers' room.</summary>
	public static bool m_IsWithChallengers = false;
	/// <summary>The PVP daily missions and when the server next renews them.</summary>
	public static List<Shared.MissionDailyUserData> m_dailyMission = null;
	public static System.DateTime m_refresh_datetime;
	/// <summary>Set when the PVP lobby is to open its mission popup on its next badge check.</summary>
	public static bool IsNeedToShowPVPAchievement = false;
}
