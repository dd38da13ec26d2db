using System;
using System.Linq;
using Shared;
using UnityEngine;
using Xunit;

/// <summary>The stage map, the step panel and the start of a stage, against the servers stand-in.</summary>
public class StageTests : ServerTest
{
	public StageTests()
	{
		// The player is logged in with licence 11000 under way. Step 11010 is cleared with mission
		// 1101001, and step 11020 is also cleared.
		Scenes.Register();
		LoadTables();
		Login();
		CommonDataCenter.m_userInfo = new UserInfo { gameNick = "Golfer" };
		CommonDataCenter.m_GlobalStageModeData = new GlobalStageModeData { aquired_license = 1, aquired_star = 3, license_reward_time = Time_Handler.ServerTime.AddHours( -2 ) };
		CommonDataCenter.m_licence_idx = 0;
		// The client's token count starts equal to the server's. Some tests make them differ on
		// purpose.
		CommonDataCenter.SetTEEPEG( Server.Player.teepeg );
		Clear( 11010, 1101001 );
		Clear( 11020 );
		CommonDataCenter.SetCharacterDetailInstance( new CharacterInstance { club_skin = { index = 150001, seq = 1 }, cloth_up = { index = 300001, seq = 2 } } );
		CommonDataCenter.m_Inventory.AddClothesItemFromInstance( new Global_ClothesItemInstance { item_index = 300001, item_seq = 2 } );
	}

	/// <summary>Takes step 11020 back out of the player's record: it is the licence's step to play, 11030 is locked.</summary>
	static void Replay11020()
	{
		Global_StageLicence licence = CommonDataCenter.m_GlobalStageModeData.get_license_info( 11000 );
		licence.steps.Remove( 11020 );
		// Keeps progress in line with the step record once 11020 is removed.
		licence.progress = 2;
	}

	/// <summary>A cleared step's record with its cleared missions.</summary>
	static Global_StageStep Step( int step, params int[] missions )
	{
		return new Global_StageStep { index = step, isClear = true, missions = missions.Select( m => new Global_StageMission { id = m, isClear = true } ).ToList() };
	}

	/// <summary>Records a cleared step of the player, with its cleared missions, and opens the next step of its licence.</summary>
	static void Clear( int step, params int[] missions )
	{
		CommonDataCenter.m_GlobalStageModeData.set_step_clear( Step( step, missions ) );
	}

	static StageGlobal_Main OpenMap()
	{
		Application.LoadLevel( StageScene.NAME );
		// The map counts as ready once licence 11000's node has shown its reward button. A timeout
		// here is not asserted.
		Engine.RunUntil( () => Node( 11000 ) != null && Node( 11000 ).button_rewardInfo.gameObject.activeSelf, 5f );
		return StageGlobal_Main.instance;
	}

	static StageGlobal_HoleItemNew Node( int licence )
	{
		// Nodes without licence info are skipped. Returns null when no node has the licence.
		return UnityEngine.Object.FindObjectsOfType<StageGlobal_HoleItemNew>().FirstOrDefault( h => h.Get_LicenseInfo() != null && h.Get_LicenseInfo().index == licence );
	}

	static Panel_SelectStep StepPanel()
	{
		return PanelManager.GetPanel( "Panel_ClassicMode" ).GetComponent<Panel_SelectStep>();
	}

	static Btn_Step[] StepButtons()
	{
		return StepPanel().ButtonGroup.GetComponentsInChildren<Btn_Step>();
	}

	static bool Shown( string panel )
	{
		return PanelManager.PanelVisible( panel );
	}

	[Fact]
	public void TheMapShowsEachLicenceByItsConditionsWithProgressBadgesAndRewards()
	{
		Server.Player.mails.Add( new MailInfo() );
		Server.Player.missionCompleteCount = 1;
		// A mail, a completed mission and a clear event on step 11010 light the mail and
		// achievement badges and the event icon.
		CommonDataCenter.m_GlobalEventInfoList.Add( new EventInfoStageClear { m_StepIndex = 11010 } );
		StageGlobal_Main map = OpenMap();
		Assert.Equal( 4, UnityEngine.Object.FindObjectsOfType<StageGlobal_HoleItemNew>().Count( h => h.Get_LicenseInfo() != null ) );
		StageGlobal_HoleItemNew first = Node( 11000 ), second = Node( 12000 );
		Assert.Equal( StageGlobal_HoleItemNew.Stage_State.Open, first.Get_State() );
		Assert.Equal( StageGlobal_HoleItemNew.Stage_State.Open, second.Get_State() );
		Assert.Equal( StageGlobal_HoleItemNew.Stage_State.Lock, Node( 13000 ).Get_State() );
		Assert.Equal( StageGlobal_HoleItemNew.Stage_State.Invisible, Node( 14000 ).Get_State() );
		Assert.False( Node( 14000 ).sprite_HoleImg.gameObject.activeSelf );
		Assert.Equal( Localization.Get( "STAGE_THEME_1" ) + " 1", first.label_Name.text );
		Assert.Equal( "20%", first.label_Progress.text );
		Assert.Equal( "event_icon", first.sprite_desc.spriteName );
		Assert.Equal( "level_02", second.sprite_desc.spriteName );
		Assert.Equal( NSUtils.GetSpriteName_TypeIconBig( 1 ), first.button_rewardInfo.normalSprite );
		Assert.True( first.ob_rewardInfo.activeSelf );
		Assert.False( second.button_rewardInfo.gameObject.activeSelf );

		Assert.Equal( "3", map.label_Starbox.text );
		Assert.Equal( "200", map.label_Goldbox.text );
		Assert.True( map.sprite_StarNoti.activeSelf );
		Assert.True( map.Sprite_NewMail.enabled );
		Assert.True( map.Sprite_NewAchievement.enabled );

		// The licence just opened shows its lock, then its own picture after the open effect.
		Assert.Equal( "theme_icon_1_lock", second.sprite_HoleImg.spriteName );
		// Just over two seconds, long enough for the open effect to end.
		Engine.RunFor( 2.1f );
		Assert.Equal( "license_12", second.sprite_HoleImg.spriteName );
	}

	[Fact]
	public void BackFromAClearedStageTheMapReopensItsStepsPlaysTheStoryAndTheLicenceCard()
	{
		CommonDataCenter.m_licence_idx = 11000;
		CommonDataCenter.m_GlobalStageModeData.game_idx = 11020;
		// The map opens as after a stage: step 11020 just played with its mission complete and the
		// licence card pending.
		new GameObject( "StageModeProcessor" ).AddComponent<StageModeProcessor>().mission_complete = true;
		StageGlobal_Main.SetLicensePopup( true );
		Application.LoadLevel( StageScene.NAME );
		Engine.Step( 3 );

		Assert.True( Shown( "Panel_ClassicMode" ) );
		Assert.Equal( Localization.Get( "STAGE_THEME_1" ), StepPanel().Text_Title.text );
		Assert.Equal( Localization.Get( "STORY_CLEAR_11020_1" ), StoryScriptManager.Instance.Text_Story.text );
		Assert.False( Shown( "Popup_GetLicense" ) );

		StoryScriptManager.Instance.OnBtn_Next();
		// The licence card waits until the clear story moves on.
		Assert.True( Shown( "Popup_GetLicense" ) );
		Assert.Equal( Localization.Get( "STAGE_THEME_1" ) + " 1", PanelManager.GetPanel( "Popup_GetLicense" ).GetComponent<Popup_GetLicense>().Text_Name.text );
		Assert.Equal( 11000, CommonDataCenter.m_licence_idx );
		PanelManager.GetPanel( "Popup_GetLicense" ).GetComponent<Popup_GetLicense>().OnBtn_Close();
		// Closing the card clears the licence the card was for.
		Assert.Equal( 0, CommonDataCenter.m_licence_idx );
	}

	[Fact]
	public void AStepClearedAgainKeepsTheMissionsClearedBefore()
	{
		Clear( 11010, 1101002 );
		// The new mission is put first, and the earlier cleared mission is kept.
		Assert.Equal( new[] { 1101002, 1101001 }, CommonDataCenter.m_GlobalStageModeData.get_step_info( 11010 ).missions.Select( m => m.id ) );
	}

	[Fact]
	public void TappingALicenceShowsItsStepsAndTheSelectedStepsMissionsHolesAndCost()
	{
		OpenMap();
		Replay11020();
		// Both effects are flagged before the panel opens, so they show on the step buttons.
		Panel_SelectStep.SetCompleteEffect( 1 );
		Panel_SelectStep.SetLockOpenEffect();
		Node( 11000 ).OnBtn_Stage();

		Panel_SelectStep panel = StepPanel();
		Btn_Step[] buttons = StepButtons();
		Assert.True( panel.gameObject.activeSelf );
		// Three buttons for the licence's three steps: 11010 cleared, 11020 to play, 11030 locked.
		Assert.Equal( 3, buttons.Length );
		Assert.True( buttons[ 0 ].Obj_Complete.activeSelf && buttons[ 0 ].EF_Complete.activeSelf );
		Assert.True( buttons[ 1 ].Obj_Now.activeSelf && buttons[ 1 ].EF_LockOpen.activeSelf && buttons[ 1 ].Obj_Select.activeSelf );
		Assert.True( buttons[ 2 ].Obj_Lock.activeSelf );
		Assert.Equal( "STEP 2. " + Localization.Get( "STEP_DESC_11020" ), panel.Text_StepTitle.text );
		Assert.Equal( "2", panel.Text_PlayHoleNum.text );
		Assert.Equal( "1", panel.Btn_StartStep.Text_Token.text );
		Assert.True( panel.Btn_StartStep.Button.isEnabled );
		Assert.Equal( Localization.Get( "MISSION_DESC_1102001" ), panel.MissionSlot[ 0 ].Text_Desc.text );
		// Step 11020 uses only two mission slots, so the third is hidden.
		Assert.False( panel.MissionSlot[ 2 ].Obj_Mission.activeSelf );

		// Tapping a step shows it; a mission seen cleared for the first time plays its effect once.
		buttons[ 0 ].SendMessage( "OnClick" );
		Assert.Equal( "STEP 1. " + Localization.Get( "STEP_DESC_11010" ), panel.Text_StepTitle.text );
		Assert.True( panel.MissionSlot[ 0 ].Obj_Clear.activeSelf && panel.MissionSlot[ 0 ].EF_Clear.activeSelf );
		Assert.False( panel.MissionSlot[ 1 ].Obj_Clear.activeSelf );
		buttons[ 2 ].SendMessage( "OnClick" );
		// A locked step cannot be started, and its missions are not shown.
		Assert.False( panel.Btn_StartStep.Button.isEnabled );
		Assert.False( panel.MissionSlot[ 1 ].Text_Desc.gameObject.activeInHierarchy || panel.MissionSlot[ 1 ].Text_Star.gameObject.activeInHierarchy );
		buttons[ 0 ].SendMessage( "OnClick" );
		// The clear effect played on the first view only.
		Assert.False( panel.MissionSlot[ 0 ].EF_Clear.activeSelf );

		// The first visit's story plays once; the next visit plays the visit story, and the effects are gone.
		Assert.Equal( Localization.Get( "STORY_FIRST_VISIT_11000_1" ), StoryScriptManager.Instance.Text_Story.text );
		StoryScriptManager.Instance.OnBtn_Next();
		// Two Nexts end the first-visit story.
		StoryScriptManager.Instance.OnBtn_Next();
		Assert.False( StoryScriptManager.Instance.IsStoryActive() );
		panel.OnBtn_Close();
		Node( 11000 ).OnBtn_Stage();
		Assert.Equal( Localization.Get( "STORY_VISIT_11000_1" ), StoryScriptManager.Instance.Text_Story.text );
		Assert.False( buttons[ 0 ].EF_Complete.activeSelf || buttons[ 1 ].EF_LockOpen.activeSelf );
	}

	[Fact]
	public void StartingAStepSpendsItsTokensFillsTheGameAndLoadsTheInGameScene()
	{
		OpenMap();
		Replay11020();
		Node( 11000 ).OnBtn_Stage();
		StepPanel().OnBtn_GameStart();

		// A base costume is worn: the notice shows once, and its OK starts the game.
		Engine.Step();
		UnityEngine.Object.FindObjectOfType<Popup2>().OnButton_Confirm();
		// The notice is remembered under a key made from "DEFAULT_ITEM_NOTICE" plus the nick, so
		// it shows once per player.
		Assert.Equal( 1, DataManager.GetData_Byte( "DEFAULT_ITEM_NOTICEGolfer", 0 ) );
		Engine.RunUntil( () => Application.loadedLevelName == "Scene_InGameGlobal", 5f );

		Assert.Equal( "Scene_InGameGlobal", Application.loadedLevelName );
		// The server started with 5 tokens and the step costs 1, so 5 − 1 = 4 on both sides.
		Assert.Equal( 4, Server.Player.teepeg );
		Assert.Equal( 4, CommonDataCenter.GetTEEPEG() );
		Assert.Equal( eGameModeGlobal.STAGE, CommonDataCenter.GameModeGlobal );
		Assert.Equal( 11020, CommonDataCenter.m_GlobalStageModeData.game_idx );
		Assert.Equal( 11000, CommonDataCenter.m_licence_idx );
		Assert.Equal( 2, CommonDataCenter.m_BotDataList.Count );
		Assert.Equal( new[] { "BOT_101", "BOT_102" }, CommonDataCenter.m_BotDataList[ 1 ].Select( b => b.nick ) );
		Assert.Equal( new[] { 0, 1, 2 }, CommonDataCenter.m_PlayerOrder );
		Assert.Equal( 3, CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count );
		Assert.Equal( CommonDataCenter.game_environment.wind_speed, CommonDataCenter.m_progressGameInfo.shot_init.wind_speed );
		Assert.Equal( Server.Player.gameSeq, CommonDataCenter.m_slog_GameSeq );
		Assert.False( CommonDataCenter.isEditingBotData );
		// The start log reaches the server after the scene loads, so the test waits for it.
		Engine.RunUntil( () => Server.Logs.Any( l => l.Key == "LOG_GAME_GAMESTART" ), 2f );
		Assert.Contains( Server.Logs, l => l.Key == "LOG_GAME_GAMESTART" );
	}

	[Fact]
	public void WithTooFewTokensOrTheServersRefusalTheQuickBuyShowsAndNoGameStarts()
	{
		OpenMap();
		Node( 11000 ).OnBtn_Stage();
		// With 0 tokens, the quick-buy shows before any request is made, and the server's 5 stay
		// untouched.
		CommonDataCenter.SetTEEPEG( 0 );
		StepPanel().OnBtn_GameStart();
		Engine.Step( 2 );
		Assert.Equal( "Tee", UnityEngine.Object.FindObjectOfType<Popup_QuickBuy>().itemLabel.text );
		UnityEngine.Object.FindObjectOfType<Popup_QuickBuy>().OnButton_Cancel();
		Assert.Equal( 5, Server.Player.teepeg );

		// The player's count here is out of date: the server refuses and the quick-buy shows again.
		CommonDataCenter.SetTEEPEG( 5 );
		Server.Player.teepeg = 0;
		// The costume notice is marked as seen, so it cannot block the second try.
		DataManager.PutData_Byte( "DEFAULT_ITEM_NOTICEGolfer", 1 );
		Engine.Step( 2 );
		StepPanel().OnBtn_GameStart();
		Engine.RunUntil( () => UnityEngine.Object.FindObjectOfType<Popup_QuickBuy>() != null, 5f );
		Assert.NotNull( UnityEngine.Object.FindObjectOfType<Popup_QuickBuy>() );
		// Refused, the game stays on the stage map.
		Assert.Equal( StageScene.NAME, Application.loadedLevelName );
	}

	[Fact]
	public void FromTheLoginALicenceWithEveryStepAndMissionClearedIsCompleteAndItsAllClearRewardIsTakenOnce()
	{
		// The server's record, which the program's own login carries: every step of licence 11000 cleared with its missions.
		Server.Player.clearedSteps[ 0 ].missions.Add( new Global_StageMission { id = 1101002, isClear = true } );
		Server.Player.clearedSteps.AddRange( new[] { Step( 11020, 1102001, 1102002 ), Step( 11030, 1103001 ) } );
		// Relaunch so that the login reads the server record above rather than the constructor's
		// state.
		Relaunch();
		Scenes.Register();
		// The agreement is pre-accepted so the login runs through to the lobby, within 30 seconds.
		DataManager.PutData_String( AppManager.KEY_AGREEMENT, "1" );
		Application.LoadLevel( Scenes.LOGIN );
		Assert.True( Engine.RunUntil( () => Application.loadedLevelName == Scenes.LOBBY, 30f ) );
		OpenMap();
		Assert.Equal( "100%", Node( 11000 ).label_Progress.text );
		Node( 11000 ).OnBtn_Stage();
		Panel_SelectStep panel = StepPanel();
		// Button 1 is step 11020. Both its missions are cleared.
		StepButtons()[ 1 ].SendMessage( "OnClick" );
		Assert.True( panel.MissionSlot[ 0 ].Obj_Clear.activeSelf && panel.MissionSlot[ 1 ].Obj_Clear.activeSelf );
		Assert.True( panel.Slot_AllClear.Button.isEnabled );

		panel.OnBtn_AllClear();
		Assert.Equal( Localization.Get( "SELECT_STEP_ALL_CLEAR_SUCCESS" ), TopPopup<Popup1>().contentLabel.text );
		TopPopup<Popup1>().OnButton_Confirm();
		Assert.True( CommonDataCenter.m_GlobalStageModeData.get_license_info( 11000 ).isReceiveAllClearReward );
		Assert.False( panel.Slot_AllClear.Button.isEnabled );
		Assert.True( panel.Slot_AllClear.EF_Clear.activeSelf && panel.Slot_AllClear.Obj_Received.activeSelf );
		Assert.Equal( new[] { 11000 }, Server.Player.allClearRewards );

		// A second claim is refused by the server, and its list keeps a single entry.
		panel.OnBtn_AllClear();
		Assert.Equal( Localization.Get( "ERR_WRONG_PARAMS" ), TopPopup<Popup1>().contentLabel.text );
		Assert.Single( Server.Player.allClearRewards );
	}

	[Fact]
	public void TheOtherButtonsOfTheMapAndTheStepPanelDoWhatTheyName()
	{
		StageGlobal_Main map = OpenMap();
		DataManager.PutData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 1 );
		map.OnBtn_Mission();
		Assert.True( Shown( "Panel_Achievement" ) && !map.Sprite_NewAchievement.enabled );
		map.OnBtn_Mail();
		Assert.True( Shown( "Panel_MailBox" ) && !map.Sprite_NewMail.enabled );
		map.OnBtn_License();
		Assert.True( Shown( "Popup_License" ) );
		map.OnBtn_MapDownload();
		Assert.True( Shown( "Panel_ResourceDownload" ) );
		map.OnBtn_ClubSkin();
		Assert.True( Shown( "Panel_ClubSkinChange" ) );
		// Opening the skin change clears the new-club-skin mark.
		Assert.Equal( 0, DataManager.GetData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 1 ) );
		map.OnBtn_ChallengeMode();
		Assert.True( Shown( "Panel_ChallengeMode" ) );

		Node( 11000 ).OnBtn_Stage();
		StepPanel().OnBtn_Help();
		Assert.True( Shown( "Panel_TotalHelp" ) );
		StepPanel().OnBtn_Close();
		Assert.False( Shown( "Panel_ClassicMode" ) );

		CommonDataCenter.isNewShop = true;
		map.OnBtn_Shop();
		Engine.RunUntil( () => Application.loadedLevelName == "Scene_ShopGlobal", 5f );
		Assert.False( CommonDataCenter.isNewShop );

		// Each scene change leaves the map, so it is opened again before the next button.
		OpenMap().OnBtn_Locker();
		Engine.RunUntil( () => Application.loadedLevelName == "Scene_LockerRoom", 5f );
		Assert.Equal( "Scene_LockerRoom", Application.loadedLevelName );
		OpenMap();
		Node( 11000 ).OnBtn_Stage();
		StepPanel().OnBtn_Home();
		Engine.RunUntil( () => Application.loadedLevelName == Scenes.LOBBY, 5f );
		Assert.Equal( Scenes.LOBBY, Application.loadedLevelName );
		OpenMap().OnBtn_Back();
		Engine.RunUntil( () => Application.loadedLevelName == Scenes.LOBBY, 5f );
		Assert.Equal( Scenes.LOBBY, Application.loadedLevelName );
	}

	[Fact]
	public void TheBotToolStartsTheStepWithTheTypedBotSequences()
	{
		OpenMap();
		Replay11020();
		Node( 11000 ).OnBtn_Stage();
		Panel_SelectStep panel = StepPanel();
		panel.OnBtn_EditBotData();
		Assert.True( panel.PopUp_InputBotSeq.gameObject.activeSelf );
		Assert.Equal( "11020", panel.PopUp_InputBotSeq.Text_Step.text );
		panel.PopUp_InputBotSeq.Input_BotSeq[ 0 ].value = "7";
		// Slot 1 is left empty and only the filled slots become bots, which gives BOT_7 and BOT_9.
		panel.PopUp_InputBotSeq.Input_BotSeq[ 2 ].value = "9";
		panel.OnBtn_StartEditingBotData();
		Engine.RunUntil( () => Application.loadedLevelName == "Scene_InGameGlobal", 5f );

		Assert.True( CommonDataCenter.isEditingBotData );
		Assert.Equal( new[] { "BOT_7", "BOT_9" }, CommonDataCenter.m_BotDataList[ 0 ].Select( b => b.nick ) );
	}
}
