using System;
using System.Collections.Generic;
using Shared;
using UnityEngine;
using Xunit;

/// <summary>The lobby's widgets, each given its data and shown.</summary>
public class LobbyWidgetTests : EngineTest
{
	public LobbyWidgetTests()
	{
		LoadTables();
		Ui.Texts( "MAIN_FRIENDS_DESC_TIME_DAY", "{0}d", "MAIL_BOX_REMAINHOURS", "{0}h {1}m", "TIP_CAT", "Putting", "TIP_TITLE", "Read the green",
			"TIP_DESC", "Line one\\nLine two\\nLine three", "HELP_KEY", "Help text", "CHALLENGE_REMAIN_TIME", "Ends in {0}" );
		CommonDataCenter.m_userInfo = new UserInfo { gameNick = "Golfer", exp = 450 };
		CommonDataCenter.m_userInfo.golfTournament.prizeMoney = 1500;
	}

	static T Widget<T>() where T : Component
	{
		return Scenes.Panel<T>( typeof( T ).Name, true );
	}

	[Fact]
	public void PlayerWidgetsShowLevelPrizeVipTimeAndTheMiniProfile()
	{
		var detail = Widget<MainGlobal_LevelDetail>();
		detail.InitLevelDetail();
		Assert.Equal( 0.5f, detail.Slider_Exp.value );
		Assert.Equal( "[c][158282]150[2D3838] / 300[-]", detail.Text_Exp.text );
		Assert.Equal( "1500", detail.Text_Prize.text );
		CommonDataCenter.m_userInfo.golfTournament.prizeMoney = 300000;
		detail.InitLevelDetail();
		Assert.Equal( "0", detail.Text_Prize.text );

		var vip = Widget<MainGlobal_Vip>();
		vip.SetActive( true );
		Assert.False( vip.Sprite_Vip.enabled );
		CommonDataCenter.m_GlobalPremiumOwnList.Add( new PremiumOwnedInfo { m_ExpireTime = Time_Handler.ServerTime + new TimeSpan( 2, 3, 4, 30 ) } );
		vip.SetActive( true );
		Assert.True( vip.Sprite_Vip.enabled );
		Assert.False( vip.Text_Vip.enabled );
		vip.ToggleVipText();
		Assert.Equal( "2d 3h 4m", vip.Text_Vip.text );
		CommonDataCenter.m_GlobalPremiumOwnList[ 0 ].m_ExpireTime = Time_Handler.ServerTime + new TimeSpan( 0, 5, 6, 30 );
		Engine.Step();
		Assert.Equal( "5h 6m", vip.Text_Vip.text );

		var character = new CharacterInstance();
		character.cloth_up.index = 300001;
		character.cloth_up.seq = 11;
		character.cloth_down.index = 300002;
		character.cloth_down.seq = 12;
		CommonDataCenter.SetCharacterDetailInstance( character );
		CommonDataCenter.m_Inventory.AddClothesItemFromInstance( new Global_ClothesItemInstance { item_index = 300001, item_seq = 11 } );
		CommonDataCenter.m_Inventory.AddClothesItemFromInstance( new Global_ClothesItemInstance { item_index = 300002, item_seq = 12 } );
		var profile = Scenes.Panel<Popup_MiniProfile>( "Popup_MiniProfile", false );
		profile.Slot_Attributes = new[] { Widget<Slot_Attribute>(), Widget<Slot_Attribute>(), Widget<Slot_Attribute>() };
		profile.InitPopup();
		Assert.True( profile.gameObject.activeSelf );
		Assert.Equal( new[] { "1", "1", "0", "0" }, Array.ConvertAll( profile.Box_Stat.Label_Stats, l => l.text ) );
		Assert.Equal( "Golfer", profile.Box_Level.Label_NickName.text );
		Assert.Equal( "Lv.3", profile.Box_Level.Label_Level.text );
		Assert.Equal( new[] { "attribute_01", "attribute_02" }, new[] { profile.Slot_Attributes[ 0 ].Sprite_Attribute.spriteName, profile.Slot_Attributes[ 1 ].Sprite_Attribute.spriteName } );
		Assert.Equal( "x1", profile.Slot_Attributes[ 0 ].Label_Count.text );
		Assert.False( profile.Slot_Attributes[ 2 ].gameObject.activeSelf );
		Assert.True( profile.Obj_SlotAttribute.activeSelf );
		Assert.False( profile.Content.activeSelf );
		profile.OnBtn_CharacterStat();
		Assert.True( profile.Content.activeSelf );
		Assert.False( profile.Obj_SlotAttribute.activeSelf );
	}

	[Fact]
	public void ClubAndCostumeBoxesShowTheirItemsAndTheCostumeInfoOpensOnlyForAFilledSlot()
	{
		var club = Widget<ClubBox>();
		club.Set_ClubInfo( 1500, 0 );
		Assert.Equal( "fgs_02", club.sprite_gearscore.spriteName );
		Assert.Equal( "1,500", club.label_gearscore.text );
		Assert.Equal( "item_1000", club.Img_Parent.transform.GetChild( 0 ).name );
		club.Set_ClubInfo( 2500, 1005 );
		Assert.Equal( "fgs_03", club.sprite_gearscore.spriteName );
		Assert.Equal( 1, club.Img_Parent.transform.childCount );
		Assert.Equal( "item_1005", club.Img_Parent.transform.GetChild( 0 ).name );
		club.Set_ClubInfo( 1000 );
		Assert.Equal( "fgs_01", club.sprite_gearscore.spriteName );

		var info = Scenes.LobbyPanel<Popup_CostumeInfo>( "Popup_CostumeInfo" );
		var costume = Widget<CostumeBox>();
		costume.costumes = new[] { Widget<CostumeCard_BigNew>(), Widget<CostumeCard_BigNew>(), Widget<CostumeCard_BigNew>(), Widget<CostumeCard_BigNew>() };
		foreach ( var card in costume.costumes ) card.gameObject.SetActive( false );
		costume.Set_Costumes( 300001, 0, 0, 300002, new[] { 3, 0, 0, 5 } );
		Assert.True( costume.costumes[ 0 ].gameObject.activeSelf );
		Assert.False( costume.costumes[ 1 ].gameObject.activeSelf );
		Assert.Equal( "+5", costume.costumes[ 3 ].Label_Level.text );
		Assert.Equal( "item_300002", costume.costumes[ 3 ].Img_Parent.transform.GetChild( 0 ).name );
		costume.OnBtn_DownInfo();
		Assert.False( info.gameObject.activeSelf );
		costume.OnBtn_TopInfo();
		Assert.True( info.gameObject.activeSelf );
		Assert.Equal( "Basic Top", info.Label_Name.text );
		Assert.Equal( "+3", info.Label_Level.text );
	}

	[Fact]
	public void BackgroundLinksPressingFeedbackInvitingAndBotRowsDoWhatTheirDataSays()
	{
		var bg = Widget<BasicBackground>();
		Func<UISprite[]> row = () => new[] { Widget<UISprite>(), Widget<UISprite>(), Widget<UISprite>() };
		bg.Bg_Sprite_Upper = row();
		bg.Bg_Sprite_Mid = row();
		bg.Bg_Sprite_Lower = row();
		bg.Set_Bg( 0, new[] { "bg_a_" }, 500, 300, 10, 20 );
		Assert.Equal( "bg_a_05", bg.Bg_Sprite_Mid[ 1 ].spriteName );
		Assert.Equal( 300, bg.Bg_Sprite_Upper[ 1 ].width );
		Assert.Equal( new Vector3( 400, 0, 0 ), bg.Bg_Sprite_Upper[ 2 ].transform.localPosition );
		Assert.Equal( new Vector3( 0, -200, 0 ), bg.Bg_Sprite_Lower[ 0 ].transform.localPosition );
		Assert.Equal( new Vector3( 10, 20, 0 ), bg.transform.localPosition );
		bg.Set_Additional_Bg( new List<BasicBackground.Optional_BG> { new BasicBackground.Optional_BG( 0, 50, 30, 40 ) }, new[] { "deco" } );
		Assert.Equal( new Vector3( 20, 20, 0 ), bg.transform.Find( "deco" ).localPosition );

		var link = Widget<UILabel>();
		link.gameObject.AddComponent<OpenURLOnClick>();
		link.text = "see [url=http://help.example]here[/url]";
		UICamera.lastWorldPosition = new Vector3( 10, 0, 0 );
		link.SendMessage( "OnClick" );
		Assert.Empty( Application.openedURLs );
		UICamera.lastWorldPosition = new Vector3( 70, 0, 0 );
		link.SendMessage( "OnClick" );
		Assert.Equal( new[] { "http://help.example" }, Application.openedURLs );

		Scenes.BuildKeptObjects();
		var help = Widget<UILabel>();
		help.gameObject.AddComponent<OpenURLPopupOnClick>();
		help.text = "[url=HELP_KEY]help[/url]";
		help.SendMessage( "OnClick" );
		Engine.Step();
		Assert.Equal( "Help text", UnityEngine.Object.FindObjectOfType<Popup_TextBox>().Label_Description.text );

		var camera = new GameObject( "UICamera" ).AddComponent<Camera>();
		UICamera.currentCamera = camera;
		var button = new GameObject( "Button_Hold" );
		button.transform.position = new Vector3( 0, 0, 5 );
		button.AddComponent<BoxCollider>();
		var pressing = button.AddComponent<OnPressingEvent>();
		int pressed = 0;
		pressing.Event_Pressing = new List<EventDelegate> { new EventDelegate( () => pressed++ ) };
		Input.mousePosition = new Vector3( Screen.width / 2, Screen.height / 2, 0 );
		Input.Press( KeyCode.Mouse0 );
		Engine.RunFor( 0.2f );
		Input.Release( KeyCode.Mouse0 );
		Engine.RunFor( 0.2f );
		Assert.InRange( pressed, 9, 11 );
		// At twice the fixed rate, this press and its release fall in frames with no physics step.
		Engine.frameDelta = 0.01f;
		pressed = 0;
		Input.Press( KeyCode.Mouse0 );
		Engine.Step( 20 );
		Input.Release( KeyCode.Mouse0 );
		Engine.Step( 20 );
		Assert.InRange( pressed, 10, 11 );
		Engine.frameDelta = 0.02f;

		var tip = Widget<Feedback_Item>();
		tip.Label_LowerDesc = new[] { Widget<UILabel>(), Widget<UILabel>() };
		tip.Init_Item( new GameTip { strSubCategoryKey = "TIP_CAT", strSubTitleKey = "TIP_TITLE", strDescKey = "TIP_DESC", imgName = "tip_01" }, 4 );
		Assert.Equal( "Putting", tip.Label_Title.text );
		Assert.Equal( "Read the green", tip.Label_LowerTitle.text );
		Assert.Equal( new[] { "Line one", "Line two" }, Array.ConvertAll( tip.Label_LowerDesc, l => l.text ) );
		Assert.Equal( "tip_01", tip.Img_parent.transform.GetChild( 0 ).name );
		Assert.Equal( 4, tip.Get_Order() );

		var inviting = Widget<InvitingAnimation>();
		var frames = new List<string>();
		for ( int i = 0; i < 5; i++ ) { frames.Add( inviting.sprite_ConnectState.spriteName ); Engine.RunFor( 0.5f ); }
		Assert.Equal( new[] { "ob_33_01", "ob_33_02", "ob_33_03", "ob_33_04", "ob_33_01" }, frames );

		var bot = Widget<BotInfoDescItem>();
		bot.SetData( 0, 1001 );
		Assert.Equal( "1H", bot.label_order.text );
		Assert.Equal( "1001", bot.label_mapId.text );
		foreach ( var seq in new[] { new[] { "12", "12" }, new[] { "abc", "-1" }, new[] { "-3", "-1" } } )
		{
			bot.input_seq.text = seq[ 0 ];
			Assert.Equal( int.Parse( seq[ 1 ] ), bot.BotSeq );
		}
	}

	[Fact]
	public void StatusBoxShowsTheHoleParAndShotOfTheGameMode()
	{
		var status = Widget<StatusBox>();
		GameManager.course_info = new CourseInfo( new List<int> { 1001, 1002 } );
		GameManager.hole_index = GameManager.hole_number = 2;
		GameManager.shot_number = 1;
		CommonDataCenter.GameMode = eGameMode.ProModeGame;
		status.Init();
		Assert.Equal( new[] { "2홀", "파3", "티샷" }, new[] { status.Label_MapName.text, status.Label_MapPar.text, status.Label_CurrentShot.text } );

		GameManager.shot_number = 3;
		CommonDataCenter.GameMode = eGameMode.StageModeGame;
		CommonDataCenter.m_StageModeData.current_hole_idx = 4;
		status.Init();
		Assert.Equal( new[] { "", "4단계", "파3" }, new[] { status.Label_MapName.text, status.Label_MapPar.text, status.Label_CurrentShot.text } );

		CommonDataCenter.GameMode = eGameMode.PvpModeGame;
		CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
		status.Init();
		Assert.Equal( new[] { "1홀", "파3", "3타" }, new[] { status.Label_MapName.text, status.Label_MapPar.text, status.Label_CurrentShot.text } );
		CommonDataCenter.GameMode = eGameMode.StageModeGame;
		CommonDataCenter.m_StageModeData.current_hole_idx = 0;
	}

	[Fact]
	public void TheRemainingTimeSlotCountsDownAndCallsBackOnceAtTheEnd()
	{
		var slot = new GameObject( "Slot_RemainTime" ).AddComponent<Slot_RemainTime>();
		slot.Text_RemainTime = slot.gameObject.AddComponent<UILabel>();
		int calls = 0;
		slot.SetRemainTime( Time_Handler.ServerTime.AddHours( 26 ).AddMinutes( 3 ).AddSeconds( 30 ) );
		slot.SetCallback( () => calls++ );
		Engine.Step();
		Assert.StartsWith( "Ends in [FFF000]02 : 03 : 2", slot.Text_RemainTime.text );

		Time_Handler.serverTimeOffset = TimeSpan.FromHours( 27 );
		try
		{
			Engine.Step( 3 );
		}
		finally
		{
			Time_Handler.serverTimeOffset = TimeSpan.Zero;
		}
		Assert.Equal( 1, calls );
	}
}
