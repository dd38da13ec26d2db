using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds Scene_PVPMainGlobal as the Unity player would load it: the top menu and the PVP lobby's loader with a prefab
/// for each of its panels. A prefab's widget fields are children of it (widget arrays of the lengths the panels use),
/// and its lists hold a few rows.
/// </summary>
public static class PvpLobbyScene
{
	public const string NAME = "Scene_PVPMainGlobal";

	static readonly Dictionary<string, int> s_arrayLengths = new Dictionary<string, int>
	{
		{ "labelTexts", 19 }, { "startObjects", 3 }, { "unlockObjects", 3 }, { "buttonObjs", 3 }, { "btnRankingKinds", 4 },
		{ "userInfos", 4 }, { "inviteSlots", 4 }, { "friendItems", 3 }, { "label_Rows", 4 }, { "sprite_ItemBackgrounds", 3 },
	};

	/// <summary>Fields that point at other objects of the scene, set by the scene and not made as children.</summary>
	static readonly HashSet<string> s_sceneLinks = new HashSet<string> { "pvpMain", "topMenu", "mScroll", "parent" };

	public static Loader_PVPMainGlobal Build()
	{
		CommonTopMenuGlobal menu = Scenes.BuildTopMenu();
		var go = new GameObject( "Loader_PVPMainGlobal" );
		go.SetActive( false );
		var loader = go.AddComponent<Loader_PVPMainGlobal>();
		PVP_MainGlobal main = Prefab<PVP_MainGlobal>( "PVP_MainGlobal", out loader.pfPvpMain );
		main.topMenu = menu;
		for ( int i = 0; i < main.startObjects.Length; i++ ) main.startObjects[ i ].slot = i;
		PVP_FriendlyMatch room = Prefab<PVP_FriendlyMatch>( "PVP_FriendlyMatch", out loader.pfPvpFriendlyMatch );
		foreach ( PVP_FriendItem friend in room.friendItems ) friend.sprite_InviteButton.gameObject.AddComponent<UIButton>();
		Prefab<PVP_Popup_ViewResult>( "Popup_ViewResult", out loader.pfpopupViewResult );
		Prefab<Popup_PVPReward>( "Popup_PvpReward", out loader.pfPopupPVPReward );
		Prefab<Panel_Scoreboard>( "InGame_Scoreboard3", out loader.pfScoreBoard3Panel );
		Prefab<Panel_Scoreboard>( "InGame_Scoreboard9", out loader.pfScoreBoard9Panel );
		Prefab<Panel_PVPRanking>( "Panel_PVPRanking", out loader.pfPVPRanking );
		Prefab<PVP_Popup_Match>( "Popup_PVPMatch", out loader.pfPopupMatch );
		Prefab<Popup_UpdateNotice>( "Popup_UpdateNotice", out loader.pfPopupUpdateNotice );
		Prefab<PVP_Popup_WinStreak>( "Popup_WinStreak", out loader.pfPopupWinStreak ).gameObject.AddComponent<PopupTweenAnimation>();
		PVP_Popup_WinningRanking ranking = Prefab<PVP_Popup_WinningRanking>( "Popup_WinningRanking", out loader.pfPopupWinningRanking );
		ranking.gameObject.AddComponent<PopupTweenAnimation>();
		ranking.pfRankingListItem.sprite_Info.gameObject.AddComponent<UIButton>();
		ranking.myRanking.sprite_Info.gameObject.AddComponent<UIButton>();
		Popup_TourGameList tours = Prefab<Popup_TourGameList>( "Popup_PVPTourGameList", out loader.pfPopupTGList );
		Rows<Slot_TourGame>( tours.WrapContent_GameList, 4 );
		Prefab<Popup_PVPTourGameInfo>( "Popup_PVPTourGameInfo", out loader.pfPopupTGInfo );
		Prefab<Popup_PVPTourGameRankingInfo>( "Popup_PVPTourGameRankingInfo", out loader.pfPopupTGRankingInfo );
		Prefab<Popup_PVPTourGameRewardInfo>( "Popup_PVPTourGameRewardInfo", out loader.pfPopupTGRewardInfo );
		Prefab<Popup_PVPTourGameDetail>( "Popup_PVPTourGameDetail", out loader.pfPopupTGDetail );
		go.SetActive( true );
		return loader;
	}

	static T Prefab<T>( string name, out GameObject prefab ) where T : Component
	{
		prefab = new GameObject( name );
		prefab.SetActive( false );
		prefab.AddComponent<UIPanel>();
		T component = prefab.AddComponent<T>();
		Scenes.Fill( component, s_arrayLengths, s_sceneLinks );
		return component;
	}

	/// <summary>count rows of the kind under a list.</summary>
	static void Rows<T>( Component list, int count ) where T : Component
	{
		for ( int i = 0; i < count; i++ )
		{
			var row = new GameObject( typeof( T ).Name + i );
			row.transform.SetParent( list.transform );
			Scenes.Fill( row.AddComponent<T>(), s_arrayLengths, s_sceneLinks );
		}
	}
}
