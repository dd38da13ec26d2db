using UnityEngine;
using System.Collections.Generic;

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
	public static string[] gradeIconNames = new string[] { "grade_01", "grade_02", "grade_03" };
	public static string[] gradeLevelNames = new string[] { "grade_lv_00", "grade_lv_01", "grade_lv_02", "grade_lv_03" };
	/// <summary>Forgets the session's data, as before a new login.</summary>
	public static void Clear()
	{
		isWebConnect = false;
		perfHistory.Clear();
		m_userInfo = null;
		GameModeGlobal = Shared.eGameModeGlobal.GLOBAL;
		m_FriendInfoList = null;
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
}
