using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds what the game's scenes hold, as the Unity player would load them from the scene files.
/// </summary>
public static class Scenes
{
	public const string LOGIN = "Scene_Login";
	public const string EMPTY = "Scene_Empty";
	public const string LOBBY = "Scene_MainGlobal";

	/// <summary>Registers every scene the host knows with the engine.</summary>
	public static void Register()
	{
		Engine.RegisterScene( LOGIN, () => { BuildLogin(); BuildLoginDriver(); } );
		Engine.RegisterScene( EMPTY, () => { } );
		Engine.RegisterScene( StageScene.NAME, () => StageScene.Build() );
		Engine.RegisterScene( LOBBY, () => { BuildTopMenu(); BuildLobby(); } );
		Engine.RegisterScene( PvpLobbyScene.NAME, () => PvpLobbyScene.Build() );
		Engine.RegisterScene( InGameScene.NAME, () => InGameScene.Build() );
	}

	/// <summary>Scene_Login: the launch logo, a StartLogo with its FenretoBI animation.</summary>
	public static StartLogo BuildLogin()
	{
		BuildKeptObjects();
		var root = new GameObject( "StartLogo" );
		root.SetActive( false );
		var logo = root.AddComponent<StartLogo>();
		logo.sprite_KaKao = Widget<UISprite>( root, "Sprite_KaKao" );
		logo.sprite_KaKao.gameObject.SetActive( false );
		logo.texture_FenretoBackground = Widget<UITexture>( root, "Texture_FenretoBackground" );

		var biObject = new GameObject( "FenretoBI" );
		biObject.transform.SetParent( root.transform );
		biObject.SetActive( false );
		var bi = biObject.AddComponent<FenretoBI>();
		bi.m_sprite = Widget<UISprite>( biObject, "Sprite_BI" );
		bi.m_sprite.spriteName = "BI_00";
		bi.Sprite_BiText = Widget<UISprite>( biObject, "Sprite_BiText" );
		bi.m_spriteNames = new string[ 25 ];
		bi.m_playTime = new float[ 25 ];
		for ( int i = 0; i < bi.m_spriteNames.Length; i++ )
		{
			bi.m_spriteNames[ i ] = string.Format( "BI_{0:00}", i );
			bi.m_playTime[ i ] = 0.066f;
		}
		logo.m_Fenreto1 = bi;

		root.SetActive( true );
		return logo;
	}

	/// <summary>
	/// The rest of Scene_Login: the login driver with the terms panel and the update notice (both hidden until it shows
	/// them) and the resource download panel with its tip.
	/// </summary>
	public static AppManager BuildLoginDriver()
	{
		var driver = new GameObject( "AppManager" ).AddComponent<AppManager>();
		driver.agreement = Panel<Panel_Agreement>( "Panel_Agreement", false );
		driver.notice = Panel<Panel_Notice>( "Panel_Notice", false );
		driver.resourceDownload = Panel<ResourceDownloadManager>( "Panel_ResourceDownload", true );
		return driver;
	}

	/// <summary>A panel of the scene: the component, with a child for each of its widget fields (filled the same way).</summary>
	public static T Panel<T>( string name, bool active ) where T : Component
	{
		var go = new GameObject( name );
		go.SetActive( false );
		T component = go.AddComponent<T>();
		Fill( component );
		go.SetActive( active );
		return component;
	}

	/// <summary>
	/// Gives each empty public game object or component field of the component a child of its own, filled the same way,
	/// and each empty slot of an array field one; an array with no slots gets the length arrayLengths gives its name.
	/// Fields named in sceneLinks point at other objects of the scene and are left.
	/// </summary>
	public static void Fill( Component component, Dictionary<string, int> arrayLengths = null, HashSet<string> sceneLinks = null )
	{
		foreach ( var field in component.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) )
		{
			if ( sceneLinks != null && sceneLinks.Contains( field.Name ) )
				continue;
			object value = field.GetValue( component );
			if ( IsPart( field.FieldType ) && value == null )
				field.SetValue( component, Child( component, field.Name, field.FieldType, arrayLengths, sceneLinks ) );
			else if ( field.FieldType.IsArray && IsPart( field.FieldType.GetElementType() ) )
			{
				var array = (Array)value;
				int length;
				if ( ( array == null || array.Length == 0 ) && arrayLengths != null && arrayLengths.TryGetValue( field.Name, out length ) )
					field.SetValue( component, array = Array.CreateInstance( field.FieldType.GetElementType(), length ) );
				for ( int i = 0; array != null && i < array.Length; i++ )
				{
					if ( array.GetValue( i ) == null )
						array.SetValue( Child( component, field.Name + i, field.FieldType.GetElementType(), arrayLengths, sceneLinks ), i );
				}
			}
		}
	}

	static bool IsPart( Type type )
	{
		return type == typeof( GameObject ) || typeof( Component ).IsAssignableFrom( type );
	}

	/// <summary>A child of the component: a game object, or the component of the type on it, filled.</summary>
	static object Child( Component parent, string name, Type type, Dictionary<string, int> arrayLengths, HashSet<string> sceneLinks )
	{
		var child = new GameObject( name );
		child.transform.SetParent( parent.transform );
		if ( type == typeof( GameObject ) )
			return child;
		Component value = child.AddComponent( type );
		Fill( value, arrayLengths, sceneLinks );
		return value;
	}

	/// <summary>
	/// Scene_MainGlobal, the lobby (beside the top menu): the main panel with its widgets, the panels it opens (hidden), the
	/// chat panel and the box that takes the character's shadow. It needs the player's data in CommonDataCenter.
	/// </summary>
	public static Panel_MainGlobal BuildLobby()
	{
		new GameObject( "ShadowReceiveBox" ).AddComponent<ShadowReceiveBox>();
		Panel<UIPanel>( "Panel_EventList", false );
		LobbyPanel<Panel_MainSetting>( "Panel_MainSetting" );
		BuildFriends();
		LobbyPanel<Panel_DailyBonus>( "Panel_DailyBonus" );
		LobbyPanel<Panel_AttendanceReward>( "Panel_AttendanceReward" );
		LobbyPanel<Popup_ShopNew>( "Popup_ShopNew" );
		MailPanels.MailBox();
		MailPanels.RewardPopups();
		MailPanels.AchievementList( "Main_Achievement" );
		// The chat panel wakes with the scene, to hear the chat, and waits hidden to be shown.
		GameObject chat = LobbyPanel<Panel_LobbyChat>( "Main_LobbyChat" ).gameObject;
		chat.SetActive( true );
		chat.SetActive( false );

		Panel_MainGlobal main = Panel<Panel_MainGlobal>( "Panel_MainGlobal", false );
		main.Sprite_CharNotiBG.gameObject.AddComponent<TweenScale>();
		main.Sprite_CharNotiBG.gameObject.AddComponent<TweenAlpha>();
		main.Sprite_CharNotiBG.gameObject.SetActive( false );
		foreach ( string clip in new[] { "Ani_OpenGameCenter", "Ani_CloseGameCenter" } )
			main.Ani_Main.AddClip( new AnimationClip { name = clip, length = 0.5f }, clip );
		main.gameObject.SetActive( true );
		return main;
	}

	/// <summary>
	/// The friends pop-up (hidden): its three tabs, the friends list shown first; each tab's list holds its rows under its
	/// scroll view.
	/// </summary>
	public static UIPanel BuildFriends()
	{
		UIPanel popup = Panel<UIPanel>( "Popup_FriendsInfo", false );
		FriendsTab<Popup_FriendsInfo_FriendsList>( popup, "WC_FriendList" ).gameObject.SetActive( true );
		FriendsTab<Popup_FriendsInfo_Facebook>( popup, "WC_FriendDetail" );
		FriendsTab<Popup_FriendsInfo_Invite>( popup, null );
		return popup;
	}

	static T FriendsTab<T>( UIPanel popup, string list ) where T : Component
	{
		var go = new GameObject( typeof( T ).Name );
		go.SetActive( false );
		go.transform.SetParent( popup.transform );
		T tab = go.AddComponent<T>();
		if ( list != null )
		{
			var scroll = new GameObject( "ScrollView" );
			scroll.transform.SetParent( go.transform );
			scroll.AddComponent<UIScrollView>();
			var wrap = new GameObject( list );
			wrap.transform.SetParent( scroll.transform );
			typeof( T ).GetField( list ).SetValue( tab, wrap.AddComponent<UIWrapContent_FriendDetail>() );
			for ( int i = 0; i < 5; i++ )
				Fill( Widget<FriendDetailItem>( wrap, "FriendDetailItem" + i ) );
		}
		Fill( tab );
		return tab;
	}

	/// <summary>A panel the scene holds hidden until it is shown: a UIPanel with the component and its widgets.</summary>
	public static T LobbyPanel<T>( string name ) where T : Component
	{
		T panel = Panel<T>( name, false );
		if ( panel.GetComponent<UIPanel>() == null )
			panel.gameObject.AddComponent<UIPanel>();
		return panel;
	}

	/// <summary>The objects of Scene_Login that live on across scenes: the pop-up maker with its prefabs, and the social services.</summary>
	public static PopupManager BuildKeptObjects()
	{
		if ( Social_Manager.Instance == null )
			new GameObject( "Social_Manager" ).AddComponent<Social_Manager>();

		var go = new GameObject( "PopupManager" );
		go.SetActive( false );
		var manager = go.AddComponent<PopupManager>();
		manager.pfPopupType1 = Prefab<Popup1>( "PopupType1" );
		manager.pfBluePopupType1 = Prefab<Popup1>( "BluePopupType1" );
		manager.pfPopupType2 = Prefab<Popup2>( "PopupType2" );
		manager.pfBluePopupType2 = Prefab<Popup2>( "BluePopupType2" );
		manager.pfInvitePopup = Prefab<Popup_PVPInvite>( "InvitePopup" );
		manager.pfNoticePopup = Prefab<Popup_Notice>( "NoticePopup" );
		manager.pfInGameNotify = Prefab<Popup_InGameNotify>( "InGameNotify" );
		manager.pfInGameNotifyTop = Prefab<Popup_InGameNotify>( "InGameNotifyTop" );
		manager.pfEquipNotifyTop = Prefab<Popup_InGameNotify>( "EquipNotifyTop" );
		manager.pfPopupUseGold = Prefab<Popup_UseGold>( "PopupUseGold" );
		manager.pfPopupUseWealth = Prefab<Popup_UseWealth>( "PopupUseWealth" );
		manager.pfPopupTextBox = Prefab<Popup_TextBox>( "PopupTextBox" );
		manager.pfPopupChannelOption = Prefab<Popup_SelectChannelOption>( "PopupChannelOption" );
		manager.pfPopupAgreeAlarm = Prefab<Popup_AgreeAlarm>( "PopupAgreeAlarm" );
		manager.pfPopupAskTutorial = Prefab<Popup_AskTutorial>( "PopupAskTutorial" );
		manager.pfPopupChallengeRecharge = Prefab<Popup_ChallengeRecharge>( "PopupChallengeRecharge" );
		manager.pfPopupQuickBuy = Prefab<Popup_QuickBuy>( "PopupQuickBuy" );
		manager.pfCommonBlindPanel = Prefab<UIPanel>( "CommonBlindPanel" );
		go.SetActive( true );
		return manager;
	}

	/// <summary>A prefab: a panel with the component, each of its widget fields a child widget.</summary>
	static GameObject Prefab<T>( string name ) where T : Component
	{
		var go = new GameObject( name );
		go.AddComponent<UIPanel>();
		T component = go.GetComponent<T>() ?? go.AddComponent<T>();
		foreach ( var field in typeof( T ).GetFields() )
		{
			if ( typeof( Component ).IsAssignableFrom( field.FieldType ) && field.FieldType != typeof( UIPanel ) )
			{
				var child = new GameObject( field.Name );
				child.transform.SetParent( go.transform );
				field.SetValue( component, child.AddComponent( field.FieldType ) );
			}
		}
		Resources.Register( "Prefabs/" + name, go );
		return go;
	}

	static T Widget<T>( GameObject parent, string name ) where T : Component
	{
		var go = new GameObject( name );
		go.transform.SetParent( parent.transform );
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The top menu of most scenes: gold, gems and tee pegs with their get and spend effects, the tee refill countdown, the
	/// buy buttons, and the cash shop they open (hidden).
	/// </summary>
	public static CommonTopMenuGlobal BuildTopMenu()
	{
		var shop = new GameObject( "CashShopPopup" );
		shop.AddComponent<UIPanel>();
		shop.AddComponent<Panel_CashShop>();
		shop.AddComponent<TweenScale>();
		shop.SetActive( false );

		var go = new GameObject( "CommonTopMenuGlobal" );
		go.SetActive( false );
		var menu = go.AddComponent<CommonTopMenuGlobal>();
		menu.TimeNumParent = Widget<UISprite>( go, "TimeNumParent" ).gameObject;
		menu.Text_Teepeg = Widget<UILabel>( go, "Text_Teepeg" );
		menu.Text_Teepeg_RemainTime = Widget<UILabel>( go, "Text_Teepeg_RemainTime" );
		menu.Text_Gem = Widget<UILabel>( go, "Text_Gem" );
		menu.Text_Gold = Widget<UILabel>( go, "Text_Gold" );
		string[] kinds = { "Teepeg", "Gem", "Gold" };
		menu.Get_Effect = System.Array.ConvertAll( kinds, k => Widget<UISprite>( go, "Get_" + k ).gameObject );
		menu.Sell_Effect = System.Array.ConvertAll( kinds, k => Widget<UISprite>( go, "Sell_" + k ).gameObject );
		menu.buttonColliders = System.Array.ConvertAll( kinds, k => Widget<BoxCollider>( go, "Button_" + k ) );
		go.SetActive( true );
		return menu;
	}
}
