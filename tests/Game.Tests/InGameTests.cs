using Shared;
using UnityEngine;
using Xunit;

/// <summary>
/// A hole in play: the in-game scene loaded after a stage start against the servers stand-in, driven
/// through the engine's frames and the game's own handlers.
/// </summary>
public class InGameTests : ServerTest
{
	GameManager Gm { get { return GameManager.instance; } }

	/// <summary>What the stage start (Panel_SelectStep) leaves for the in-game scene, then the scene's load.</summary>
	GameManager StartStage( int step = 11010, float startX = 0f, float startZ = 0f, bool loadTables = true )
	{
		if ( loadTables )
			LoadTables();
		Scenes.Register();
		Login();
		CommonDataCenter.m_userInfo = new UserInfo { gameNick = "tester" };
		CommonDataCenter.SetCharacterDetailInstance( new CharacterInstance() );
		CommonDataCenter.GameMode = eGameMode.StageModeGame;
		CommonDataCenter.GameModeGlobal = eGameModeGlobal.STAGE;
		CommonDataCenter.m_GlobalStageModeData.game_idx = step;
		CommonDataCenter.m_GlobalStageModeData.maplist_idx = 0;
		CommonDataCenter.m_progressGameInfo.shot_init.Reset();
		CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = 2;
		CommonDataCenter.m_progressGameInfo.shot_init.start_x = startX;
		CommonDataCenter.m_progressGameInfo.shot_init.start_z = startZ;
		CommonDataCenter.m_progressHoleScore.Reset( 0 );
		CommonDataCenter.Provider.FinishHoleCount = 0;
		SceneChanger.instance.LoadLevel( InGameScene.NAME );
		Assert.True( Engine.RunUntil( () => GameManager.instance != null && Gm.GetState() == InGameState.INTRO, 10f ) );
		return Gm;
	}

	/// <summary>Runs the intro through (a tap skips the fly-over) to the aim.</summary>
	void SkipToAim()
	{
		Input.Tap( KeyCode.Mouse0 );
		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.SHOT_STEP_1 || Gm.GetState() == InGameState.PUTT_STEP_1, 10f ) );
	}

	[Fact]
	public void SceneLoadCreatesThePanelsAndSetsTheHoleUpFromTheMapAndTheStageStart()
	{
		StartStage();

		foreach ( string name in new[] { "Popup_MissionInfo", "InGameUI_StageResult", "Popup_Equip", "InGame_Popup_ExitGame", "CheatWorld" } )
		{
			Assert.NotNull( PanelManager.GetPanel( name ) );
			Assert.False( PanelManager.GetPanel( name ).gameObject.activeSelf );
		}
		Assert.True( PanelManager.GetPanel( "Popup_ViewMission" ).gameObject.activeSelf );
		Assert.True( PanelManager.GetPanel( "Popup_Loading" ).gameObject.activeSelf );
		// Map 1001: the tee at the origin, the cup at the green's centre 300 ahead, par 4.
		Assert.Equal( 300f, Ground.HOLECUP_POSITION.z, 2 );
		Assert.Equal( Ground.TEE_POSITION, GameManager.shot_start_pos );
		Assert.Equal( 4, GameManager.course_info.GetHoleInfo( 1 ).Par );
		Assert.Equal( eClubDetailType.DRIVER, GameManager.selected_club_kind_detail );
		Assert.Equal( 230f, GameManager.shot_max_distance );
		Assert.True( Gm.holeGuideCone.gameObject.activeSelf );
	}

	[Fact]
	public void IntroFliesFromTheTeeOverTheTargetsToTheCupThenTheCharacterEntersAndTheAimReadies()
	{
		StartStage();
		Vector3 start = Gm.holeGuideCone.transform.position;
		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.INTRO_CHARACTER_ENTER, 20f ) );
		Assert.InRange( start.z, Ground.TEE_POSITION.z, Ground.TEE_POSITION.z + 2f );
		Assert.Equal( Ground.HOLECUP_POSITION, Gm.holeGuideCone.transform.position );
		Assert.False( Gm.holeGuideCone.gameObject.activeSelf );
		Assert.Contains( Gm.character.GetCurrentAnimation(), new[] { eAnimation.SHOT_ENTER_1, eAnimation.SHOT_ENTER_2, eAnimation.SHOT_ENTER_3 } );
		Assert.True( Gm.character.animation.isPlaying );

		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.SHOT_STEP_1, 10f ) );
		Assert.True( Gm.ball.gameObject.activeSelf );
		Assert.Equal( 0f, NSUtils.GetDistance2D( Gm.ball.transform.position, Ground.TEE_POSITION ), 2 );
		// The aim: the target nearest the cup within the driver's reach, along the fairway.
		Assert.Equal( 200f, GameManager.recommended_dest.z, 1 );
		Assert.True( Gm.ShotPredictor.gameObject.activeSelf );
		Assert.Equal( 200f, Gm.ShotPredictor.landingPos.z, 1 );
		Assert.Equal( 100, Gm.ShotPredictor.lineRenderer.positionCount );
	}

	[Fact]
	public void AimTurnsWithTheDragAndSizesTheLandingAreaByClubBonusAndLieAndWarnsPastTheReach()
	{
		StartStage();
		SkipToAim();
		ShotPredictor predictor = Gm.ShotPredictor;
		CameraDrag drag = UnityEngine.Object.FindObjectOfType<CameraDrag>();
		float angle = GameManager.current_angle;
		Engine.Call( drag, "OnPress", true );
		Engine.Call( drag, "OnDrag", new Vector2( 100f, 0f ) );
		Assert.Equal( angle - 0.1f, GameManager.current_angle, 3 );
		Assert.Equal( 200f, NSUtils.GetDistance2D( predictor.landingPos, GameManager.shot_start_pos ), 0 );
		Assert.Equal( NSUtils.CalcLandingPosFromDistance( GameManager.shot_start_pos, 200f, GameManager.current_angle ).x, predictor.landingPos.x, 1 );

		// The wood's landing factor 30 (a fifth of it in scale); the rough's penalty widens it, a skill narrows it.
		Assert.Equal( 6f, predictor.landingArea.transform.localScale.x, 2 );
		GameManager.shot_land_type = eShotLandType.ROUGH;
		predictor.SetLandingArea( 0 );
		Assert.Equal( 7.8f, predictor.landingArea.transform.localScale.x, 2 );
		CommonDataCenter.AddAbility( new AbilityHelper.AbilityBonus( eEnchantBonusType.GB_DEC_PER_LANDING_AREA_SKILL, 50f ) );
		predictor.SetLandingArea( 0 );
		Assert.Equal( 3.9f, predictor.landingArea.transform.localScale.x, 2 );
		// The abilities it reads are the worn costumes' stats: the basic shirt gives a point of power.
		CommonDataCenter.SetCharacterDetailInstance( new CharacterInstance { cloth_up = { index = 300001, seq = 2 } } );
		CommonDataCenter.m_Inventory.AddClothesItemFromInstance( new Global_ClothesItemInstance { item_index = 300001, item_seq = 2 } );
		Assert.Equal( 1f, GameManager.myAbility( eAbility.POWER ) );
		GameManager.GetInGameUI().ClubChanger.OnBtn_Wedge();
		Assert.Equal( 90f, GameManager.shot_max_distance );
		Assert.Equal( "Basic Wedge", GameManager.GetInGameUI().ClubChanger.label_Club.text );

		// Pushed past the club's reach the landing area stays and the warning shows.
		Engine.Call( drag, "OnDrag", new Vector2( 0f, 2000f ) );
		Assert.True( predictor.transform.GetComponentsInChildren<ParticleEffectManager>( true ).Length > 0 );
		Assert.True( predictor.GetComponentInChildren<ParticleEffectManager>().gameObject.activeSelf );
		Assert.InRange( NSUtils.GetDistance2D( predictor.landingPos, GameManager.shot_start_pos ), 0f, 90f );
	}

	/// <summary>The player's swing: the shot button, a tap at the power, a tap at the impact (timing 0 is perfect).</summary>
	void Swing( float power, float timing )
	{
		InGameUIGlobal ui = GameManager.GetInGameUI();
		ui.OnBtn_Shot();
		Assert.Equal( InGameState.SHOT_STEP_2, Gm.GetState() );
		Assert.True( Engine.RunUntil( () => ui.ShotGauge.gaugeValue >= power, 5f ) );
		ui.OnBtn_Shot();
		Assert.Equal( ShotGauge_State.Decide_Power, ui.ShotGauge.GetActiveState() );
		float impact = Time.time + GameManager.gauge_full_time + timing * ShotGauge.TIMING_WINDOW;
		Engine.RunUntil( () => Time.time >= impact - 0.001f, 5f );
		ui.OnBtn_Shot();
	}

	[Fact]
	public void SwingSendsTheShotAndTheBallFliesTheConfirmedDistanceLandsAndTheNextShotReadiesOnItsLie()
	{
		StartStage();
		SkipToAim();
		Swing( 0.86f, 0.5f );
		// A nice shot off the tee: the swing freezes at the hit, then the ball flies (over the aim marker, which stays on).
		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.NICESHOT_STOP, 5f ) );
		// The server's answer: 230 × the gauge, scattered within the landing area's radius (3).
		Assert.Equal( 1, Server.Stage.shots );
		Assert.InRange( Gm.ShotInfo.decided_shot_distance, 230f * 0.86f - 3f, 230f * 0.88f + 3f );
		float carry = Gm.ShotInfo.decided_shot_distance;

		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.FLYING, 5f ) );
		Assert.True( GameManager.GetInGameUI().shotResult.niceShotEF.activeSelf );
		Assert.True( Engine.RunUntil( () => Gm.ball.transform.position.y > 10f, 5f ) );
		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.FLYING_END, 20f ) );
		Vector3 rest = Gm.ball.transform.position;
		Assert.InRange( NSUtils.GetDistance2D( rest, Ground.TEE_POSITION ), carry, carry + 15f );
		Assert.Equal( eShotResultType.FAIRWAY, GameManager.shot_result );
		Assert.Equal( "fairway", GameManager.GetInGameUI().shotResult.sprite_ShotResult.spriteName );

		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.SHOT_STEP_1, 10f ) );
		Assert.Equal( 2, GameManager.shot_number );
		Assert.Equal( 0f, NSUtils.GetDistance2D( GameManager.shot_start_pos, rest ), 2 );
		Assert.Equal( eShotLandType.FAIRWAY, GameManager.shot_land_type );
		Assert.Equal( 0f, NSUtils.GetDistance2D( Gm.ball.transform.position, rest ), 2 );
	}

	[Fact]
	public void ATeeShotWhoseLastStepInTheAirEndsJustAboveTheGroundBouncesLosesSpeedAndRollsOutNearItsDistance()
	{
		StartStage();
		SkipToAim();
		// A perfect full swing: 230 × 0.99 × 1.05, scattered to 242.5.
		Swing( 0.99f, 0f );
		// The landing step: where it would end, from the ball's place and speed a step before, and the speed after it.
		Vector3 before = Vector3.zero, speed = Vector3.zero, after = Vector3.zero;
		float stepEnd = 0f;
		Engine.FixedStep += () =>
		{
			Vector3 v = Gm.ball.rigidbody.velocity;
			if ( after == Vector3.zero && speed.y < -10f && v.y > -1f )
			{
				stepEnd = before.y + ( speed.y + Physics.gravity.y * Time.fixedDeltaTime ) * Time.fixedDeltaTime;
				after = v;
			}
			before = Gm.ball.transform.position;
			speed = v;
		};
		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.FLYING_END, 30f ) );
		Assert.Equal( 242.5f, Gm.ShotInfo.decided_shot_distance, 1 );
		Vector3 rest = Gm.ball.transform.position;
		// That step ends above where the ball lies, short of the sweep ahead and within the contact's reach.
		Assert.InRange( stepEnd - rest.y, 0f, 0.01f );
		// The landing bounces and takes most of the speed along the ground, as a landing the sweep meets.
		Assert.True( after.y > 0f );
		Assert.InRange( new Vector2( after.x, after.z ).magnitude, 0f, 10f );
		Assert.InRange( NSUtils.GetDistance2D( rest, Ground.TEE_POSITION ), Gm.ShotInfo.decided_shot_distance, Gm.ShotInfo.decided_shot_distance + 15f );
	}

	/// <summary>A putt: the shot button, then a tap when the gauge has the power.</summary>
	void Putt( float power )
	{
		InGameUIGlobal ui = GameManager.GetInGameUI();
		ui.OnBtn_Shot();
		Assert.Equal( InGameState.PUTT_STEP_2, Gm.GetState() );
		Assert.True( Engine.RunUntil( () => ui.ShotGauge.gaugeValue >= power, 5f ) );
		ui.OnBtn_Shot();
	}

	[Fact]
	public void PuttTurnsWithTheButtonsRollsInSlowMotionNearTheCupAndHolesTheBall()
	{
		StartStage( 11010, 2f, 290f );
		SkipToAim();
		Assert.Equal( InGameState.PUTT_STEP_1, Gm.GetState() );
		Assert.Equal( eClubModelType.PUTTER, GameManager.selected_club.model_type );
		Engine.Step( 2 );
		Assert.True( Gm.PuttingGrid.gameObject.activeSelf );
		Assert.True( Gm.PuttingBallPredictor.gameObject.activeSelf );

		// The putt gauge's left button turns the aim while held; back to the cup for the putt.
		float angle = GameManager.current_angle;
		InGameUI_PuttGauge gauge = Object.FindObjectOfType<InGameUI_PuttGauge>();
		gauge.OnPress_Btn_RotateLeft();
		Engine.RunFor( 0.3f );
		gauge.OnRelease_Btn_RotateLeft();
		Assert.True( GameManager.current_angle > angle );
		Gm.ShotInfo.shot_angle = angle;

		float distance = NSUtils.GetDistance2D( GameManager.shot_start_pos, Ground.HOLECUP_POSITION );
		Putt( ( distance + 0.3f ) / GameManager.shot_max_distance );
		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.PUTT_ROLLING, 5f ) );
		Assert.True( Engine.RunUntil( () => Time.timeScale < 1f, 10f ) );
		Assert.Equal( 0.3f, Time.timeScale );
		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.PUTT_ROLLING_END, 20f ) );
		Assert.Equal( 1f, Time.timeScale );
		Assert.True( Gm.ball.isHoleIn );
		Assert.Equal( eShotResultType.HOLE_IN, GameManager.shot_result );

		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.SHOT_RESULT, 5f ) );
		Assert.Equal( 1, Server.Stage.strokes[ 1 ] );
		Assert.Equal( Localization.Get( "HOLE_RESULT_EAGLE" ), GameManager.GetInGameUI().HoleEndLabel.text );
	}

	/// <summary>From the green of step 11010's only hole: a putt that holes the ball.</summary>
	void HoleOutWithAPutt()
	{
		SkipToAim();
		Engine.Step( 2 );
		Putt( ( NSUtils.GetDistance2D( GameManager.shot_start_pos, Ground.HOLECUP_POSITION ) + 0.3f ) / GameManager.shot_max_distance );
	}

	[Fact]
	public void ChallengeHudShowsTheEssentialMissionsTargetAndScoreAndTheTimeLimit()
	{
		LoadTables();
		StageMissionInfo essential = Global_StageTable.Instance.GetStepInfo( 11010 ).mission[ 0 ];
		essential.is_Essential = true;
		essential.mission = new StageMission { missionCode = eStageMissionCode.SCORE_UPPER, arg1 = 50 };
		CommonDataCenter.m_GlobalStageModeData.isChallengeMode = true;
		StartStage( 11010, 0f, 0f, false );
		InGameUI_ChallengeMissionInfo hud = GameManager.GetInGameUI().MissionInfo.UI_ChallengeMissionInfo;
		Assert.True( hud.gameObject.activeSelf );
		Assert.Equal( "50 pt", hud.Common.Text_TargetScore.text );
		Assert.Equal( "0 pt", hud.Common.Text_CurrentScore.text );
		hud.TimeLimit.SetTimeLimit( 90 );
		Assert.Matches( "01:(30|29)", hud.TimeLimit.Text_TimeLimit.text );
		hud.TimeLimit.SetTimeLimit( 0 );
		Assert.Equal( "[FF0000]00:00[-]", hud.TimeLimit.Text_TimeLimit.text );
	}

	[Fact]
	public void ClearedMissionsShowTheirToastAndPopupThenTheStageEndShowsStarsAndExperienceWithTheLevelUpAndLeavesOnOk()
	{
		StartStage( 11010, 2f, 290f );
		CommonDataCenter.m_userInfo.exp = 90;
		// Licence 11000's other steps are cleared, so clearing 11010 wins it.
		CommonDataCenter.m_licence_idx = 11000;
		int licences = CommonDataCenter.m_GlobalStageModeData.aquired_license;
		CommonDataCenter.m_GlobalStageModeData.set_step_clear( new Global_StageStep { index = 11020 } );
		CommonDataCenter.m_GlobalStageModeData.set_step_clear( new Global_StageStep { index = 11030 } );
		InGameUI_MissionInfo toast = GameManager.GetInGameUI().MissionInfo;
		HoleOutWithAPutt();
		Assert.True( Engine.RunUntil( () => toast.Obj_MissionBox.activeSelf, 20f ) );
		Assert.Equal( Localization.Get( "MISSION_DESC_1101001" ) + " " + Localization.Get( "MISSION_DATACENTER_COMPLETE" ), toast.Text_MissionDesc.text );
		Assert.True( toast.Sprite_NoticeNew.gameObject.activeSelf );
		Engine.RunFor( 2.5f );
		Assert.False( toast.Obj_MissionBox.activeSelf );

		InGameUI_Popup_MissionInfo popup = PanelManager.GetPanel( "Popup_MissionInfo" ).GetComponent<InGameUI_Popup_MissionInfo>();
		popup.Show();
		Assert.Equal( Localization.Get( "MISSION_DESC_1101001" ), popup.MissionSlot[ 0 ].label_Desc.text );
		Assert.Equal( Localization.Get( "MISSION_DESC_1101002" ), popup.MissionSlot[ 1 ].label_Desc.text );
		Assert.True( popup.MissionSlot[ 1 ].sprite_ClearBox.gameObject.activeSelf );
		Assert.Equal( eMissionSlotState.EMPTY, popup.MissionSlot[ 2 ].state );

		InGameUI_StageResult result = PanelManager.GetPanel( "InGameUI_StageResult" ).GetComponent<InGameUI_StageResult>();
		Assert.True( Engine.RunUntil( () => result.gameObject.activeSelf, 30f ) );

		// One hole holed in one on par 4: both missions of the step cleared (1 + 2 stars), 10 + 2 × 20 experience.
		Assert.True( result.stageState_Clear.activeSelf );
		Assert.True( StageModeProcessor.instance.mission_complete );
		Assert.False( result.stageState_Failed.activeSelf );
		Assert.True( Engine.RunUntil( () => result.btnObj[ 1 ].activeSelf, 10f ) );
		Assert.All( result.starObjs, star => Assert.True( star.activeSelf ) );
		Assert.True( result.missionInfo.MissionSlot[ 0 ].sprite_ClearBox.gameObject.activeSelf );
		Assert.True( Engine.RunUntil( () => result.resultLevel.levelUpObject.activeSelf, 10f ) );
		Assert.Equal( "Lv.2", result.resultLevel.text_CurrentLevel.text );
		Assert.False( result.resultLevel.isEndAnimation() );
		Assert.True( Engine.RunUntil( () => result.resultLevel.isEndAnimation(), 10f ) );
		Assert.False( result.resultLevel.levelUpObject.activeSelf );
		Assert.Equal( 140, CommonDataCenter.m_userInfo.exp );
		Assert.Equal( 50, Server.Player.exp );
		// The step is recorded cleared with its missions, so the map opens the next step at once.
		Assert.Equal( 4, CommonDataCenter.m_GlobalStageModeData.get_license_info( 11000 ).progress );
		Assert.Equal( licences + 1, CommonDataCenter.m_GlobalStageModeData.aquired_license );
		Assert.Equal( new[] { 1101001, 1101002 }, CommonDataCenter.m_GlobalStageModeData.get_step_info( 11010 ).missions.ConvertAll( m => m.id ) );
		Assert.True( Engine.RunUntil( () => PanelManager.GetPanel( "Panel_EventNoti" ).gameObject.activeSelf, 10f ) );

		result.OnClick_OK();
		Assert.True( Engine.RunUntil( () => Application.loadedLevelName == "Scene_MainGlobal", 10f ) );

		// Back on the stage map the licence's steps reopen with the step cleared, and (the step has no clear story) the won
		// licence's card shows.
		Application.LoadLevel( StageScene.NAME );
		Engine.Step( 3 );
		Assert.True( PanelManager.PanelVisible( "Panel_ClassicMode" ) );
		Assert.All( PanelManager.GetPanel( "Panel_ClassicMode" ).GetComponent<Panel_SelectStep>().ButtonGroup.GetComponentsInChildren<Btn_Step>(), step => Assert.True( step.Obj_Complete.activeSelf ) );
		Popup_GetLicense card = PanelManager.GetPanel( "Popup_GetLicense" ).GetComponent<Popup_GetLicense>();
		Assert.True( PanelManager.PanelVisible( "Popup_GetLicense" ) );
		Assert.Equal( Localization.Get( "STAGE_THEME_1" ) + " 1", card.Text_Name.text );
		card.OnBtn_Close();
		Assert.Equal( 0, CommonDataCenter.m_licence_idx );
	}

	[Fact]
	public void SkillsOpenWhenLeftAreRefusedOffTheirLieAndWhenUsedAreSentAppliedAndShownUntilReset()
	{
		StartStage();
		var skin = new Global_ClubSkinItemInstance { item_index = 1 };
		skin.skill_index.AddRange( new[] { 501, 511 } );
		skin.skill_level.AddRange( new[] { 1, 1 } );
		CommonDataCenter.GetCharacterDetail().club_skin_instance = skin;
		SkipToAim();
		InGameUI_SkillChanger changer = InGameUI_SkillChanger.instance;
		changer.OnBtn_Open();
		Assert.True( changer.is_going_out );
		InGameUI_SkillChangerItem[] items = changer.parent.GetComponentsInChildren<InGameUI_SkillChangerItem>();
		Assert.Equal( 2, items.Length );

		// The safety shot is for the rough and the bunker: refused on the tee, nothing is sent.
		items[ 0 ].OnBtn_Select();
		Engine.Step( 5 );
		Assert.Equal( 2, Server.Stage.skillsLeft );
		Assert.Equal( 0, Gm.ShotInfo.shot_init.used_skill_idx );

		items[ 1 ].OnBtn_Select();
		Assert.True( Engine.RunUntil( () => Gm.ShotInfo.shot_init.used_skill_idx == 511, 5f ) );
		Assert.Equal( 1, Server.Stage.skillsLeft );
		Assert.Equal( 1, Gm.ShotInfo.shot_init.remain_skill_count );
		Assert.Equal( 20f, CommonDataCenter.GetBonusVars( eEnchantBonusType.GB_DEC_PER_LANDING_AREA_SKILL ) );
		Assert.Equal( 4.8f, Gm.ShotPredictor.landingArea.transform.localScale.x, 2 );
		Assert.True( GameManager.GetInGameUI().SkillProduction.gameObject.activeSelf );
		Assert.False( changer.is_going_out );

		changer.Reset_Skill();
		Assert.Equal( 0f, CommonDataCenter.GetBonusVars( eEnchantBonusType.GB_DEC_PER_LANDING_AREA_SKILL ) );
		Assert.False( GameManager.GetInGameUI().SkillProduction.gameObject.activeSelf );
	}

	[Fact]
	public void HudShowsTheHoleShotAndMinimapAndTheMenuOpensPopupsThatTheBackKeyClosesInOrder()
	{
		StartStage();
		SkipToAim();
		InGameUIGlobal ui = GameManager.GetInGameUI();
		Assert.Equal( "Hole [A1D61F]1", ui.Score.label_hole.text );
		Assert.Equal( "Par [FFF200]4", ui.Score.label_par.text );
		Assert.Equal( "1 Shot", ui.Score.label_tee.text );
		Assert.True( ui.ShotNumber.tishotEffect.activeSelf );
		Assert.Equal( "minimap_1001", ui.MiniMap.miniMap.MinimapImgObj.name );
		Assert.False( ui.MiniMap.miniMap.is_green_minimap );
		// The tee on the map's tee pixel (128, 900); the image's y runs down.
		Assert.Equal( new Vector3( 128f, -900f, -1f ), ui.MiniMap.miniMap.Marker.transform.localPosition );
		GameManager.skill_gauge_value = Shared.constants.SKILL_GAUGE_MAX_AMOUNT / 2;
		Engine.Step();
		Assert.Equal( 0.5f, ui.SkillGauge.GaugeBar.fillAmount );
		ui.SingleScore.UpdateScore( 12345 );
		Assert.Equal( "12,345", ui.SingleScore.score.text );
		ui.SpeechBubble.Init( 4 );
		Assert.Equal( "4연승중", ui.SpeechBubble.Text_WinCtn.text );
		Assert.True( ui.SpeechBubble.gameObject.activeSelf );
		Assert.True( Engine.RunUntil( () => !ui.SpeechBubble.gameObject.activeSelf, 10f ) );

		ui.Menu.OnBtn_Equitp();
		ui.Menu.OnBtn_Help();
		Assert.True( PanelManager.GetPanel( "Popup_Equip" ).gameObject.activeSelf );
		Assert.True( PanelManager.GetPanel( "InGame_Popup_Advice" ).gameObject.activeSelf );
		Input.Tap( KeyCode.Escape );
		Engine.Step( 2 );
		Assert.False( PanelManager.GetPanel( "InGame_Popup_Advice" ).gameObject.activeSelf );
		Assert.True( PanelManager.GetPanel( "Popup_Equip" ).gameObject.activeSelf );
		Input.Tap( KeyCode.Escape );
		Engine.Step( 2 );
		Assert.False( PanelManager.GetPanel( "Popup_Equip" ).gameObject.activeSelf );
		Input.Tap( KeyCode.Escape );
		Engine.Step( 2 );
		Assert.True( PanelManager.GetPanel( "InGame_Popup_ExitGame" ).gameObject.activeSelf );
	}

	[Fact]
	public void RetireFromTheExitPopupClosesTheGameOnTheServerRecordsItAsFailedAndGoesBack()
	{
		StartStage();
		SkipToAim();
		Swing( 0.5f, 0f );
		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.SHOT_STEP_1, 30f ) );
		Assert.Equal( 1, Server.Stage.shots );

		GameManager.GetInGameUI().OnBtn_Back();
		PanelManager.GetPanel( "InGame_Popup_ExitGame" ).GetComponent<InGame_Popup_ExitGame>().OnBtn_OK();
		Assert.Equal( InGameState.RETIRE, Gm.GetState() );
		Assert.True( Engine.RunUntil( () => Application.loadedLevelName == "Scene_MainGlobal", 10f ) );
		Assert.Equal( 0, Server.Stage.shots );
		Assert.Equal( 1, Server.Player.playCount );
		Assert.Equal( "F", CommonDataCenter.m_slog_RStageResult );
		Assert.Equal( 11010, CommonDataCenter.m_slog_RecentlyStage );
		Assert.Equal( 1, CommonDataCenter.m_slog_TotalPlayCnt );
	}

	[Fact]
	public void CheatPanelsValuesDriveTheGaugeReachAndLandingAreaAndABadValueIsRefused()
	{
		StartStage();
		SkipToAim();
		CheatWorld cheat = PanelManager.GetPanel( "CheatWorld" ).GetComponent<CheatWorld>();
		cheat.Activate();
		cheat.OnBtn_Reset();
		cheat.labels[ (int)CheatWorld.Cheat_Type.Distance ].text = "abc";
		cheat.OnBtn_OK();
		Assert.False( CheatWorld.is_cheat );
		Assert.True( cheat.gameObject.activeSelf );
		Assert.NotNull( TopPopup<Popup1>() );

		cheat.labels[ (int)CheatWorld.Cheat_Type.Distance ].text = "300";
		cheat.labels[ (int)CheatWorld.Cheat_Type.Landing_Area ].text = "5";
		cheat.labels[ (int)CheatWorld.Cheat_Type.Gauge_Speed ].text = "2";
		cheat.OnBtn_OK();
		Assert.True( CheatWorld.is_cheat );
		Assert.False( cheat.gameObject.activeSelf );
		Assert.Equal( 300f, GameManager.shot_max_distance );
		Assert.Equal( 0.5f, GameManager.gauge_full_time );
		Engine.Step();
		Assert.Equal( 1f, Gm.ShotPredictor.landingArea.transform.localScale.x, 3 );
		cheat.OnBtn_Reset();
	}

	[Fact]
	public void FullAutoPlayShootsAndPuttsTheWholeHoleByItselfToTheResultScreen()
	{
		StartStage();
		AutoGameManager.Instance.SetAutoGameType( eAutoGameType.FULL_AUTO );
		InGameUI_StageResult result = PanelManager.GetPanel( "InGameUI_StageResult" ).GetComponent<InGameUI_StageResult>();
		Assert.True( Engine.RunUntil( () => result.gameObject.activeSelf, 180f ) );
		Assert.True( Server.Player.exp > 0 );
		Assert.True( Gm.score_list_before_this_hole.shot_score_array[ 0 ] >= 2 );
		AutoGameManager.Instance.SetAutoGameType( eAutoGameType.AUTO_OFF );
	}

	static PVPUserInfoUI_Item Player( int slot, bool self, params Vector3[] shots )
	{
		var item = new PVPUserInfoUI_Item { slotNum = slot, self = self, userNickname = self ? "tester" : "Bob", score = new System.Collections.Generic.List<int>( new int[ 9 ] ), count = new System.Collections.Generic.List<int>( new int[ 9 ] ) };
		for ( int i = 0; i < shots.Length - 1; i++ )
		{
			item.shotResultNotifyQueue.Add( new SC_UserShotResultNotify
			{
				holenum = 1, shotnum = (sbyte)( i + 1 ), shotcnt = i + 1, spos = TypeCast.Cast( shots[ i ] ), epos = TypeCast.Cast( shots[ i + 1 ] ),
				groundbefore = Ground.IsInGreen( shots[ i ] ) ? eShotResultType.GREEN : eShotResultType.FAIRWAY,
				ground = Ground.IsInGreen( shots[ i + 1 ] ) ? eShotResultType.GREEN : eShotResultType.FAIRWAY,
			} );
		}
		return item;
	}

	[Fact]
	public void PvpTurnOrderFromTheCupTheOpponentsShotsOnTheMinimapTheScoreRowsAndTheRanking()
	{
		StartStage();
		SkipToAim();
		// Two players after their tee shots: the one farther from the cup plays first.
		PVPUserInfoUI_Item me = Player( 0, true, Vector3.zero, new Vector3( 0f, 0f, 250f ) );
		PVPUserInfoUI_Item other = Player( 1, false, Vector3.zero, new Vector3( 5f, 0f, 200f ), new Vector3( 3f, 0f, 296f ), new Vector3( 0f, 0f, 300f ) );
		CommonDataCenter.m_PVPUserInfoUI_ItemList.AddRange( new[] { me, other } );
		Gm.pvpUserData.Add( new InGameUserMeta { slotNum = 1 } );
		GameManager.shot_start_pos = new Vector3( 0f, 0f, 250f );
		GameManager.shot_number = 2;
		Assert.True( Gm.GetUsersShotOrder() );
		Assert.Equal( 1, Gm.GetUserData( 1, false ).currentOrder );
		Assert.Equal( 2, Gm.GetUserData( 0, false ).currentOrder );

		// The other player's shots replayed: the course's arrows, then the green's.
		InGameUI_MiniMapPvp minimap = InGameScene.Make<InGameUI_MiniMapPvp>( "MiniMapPvp" );
		minimap.InitMinimapImg();
		minimap.SetCoordinate();
		minimap.SetPvpUserSlot( 1, true );
		Engine.Step();
		Assert.False( minimap.is_green_minimap );
		Assert.True( Engine.RunUntil( () => minimap.is_green_minimap, 5f ) );
		Assert.Equal( 2, System.Array.FindAll( minimap.GetComponentsInChildren<UISprite>( true ), s => s.name.EndsWith( "(Clone)" ) ).Length );
		Assert.Equal( "3", minimap.Text_CircleNum.text );

		// A row: a birdie on hole 1 red with an outline, the total's score coloured the same way.
		InGameUI_PVPUserScore row = InGameScene.Make<InGameUI_PVPUserScore>( "Row" );
		row.labelList = new System.Collections.Generic.List<UILabel>();
		row.spriteList = new System.Collections.Generic.List<UISprite>();
		for ( int i = 0; i < 14; i++ )
		{
			row.labelList.Add( new GameObject( "L" + i ).AddComponent<UILabel>() );
			row.spriteList.Add( new GameObject( "S" + i ).AddComponent<UISprite>() );
		}
		var holes = new string[ 9 ];
		for ( int i = 0; i < 9; i++ ) holes[ i ] = i == 0 ? "3" : "-";
		row.SetData( 1, "tester", holes, 3, -1, 10, new[] { -1, 0, 0, 0, 0, 0, 0, 0, 0 }, true );
		Assert.Equal( NSUtils.color_Scoreboard4, row.labelList[ 2 ].color );
		Assert.Equal( UILabel.Effect.Outline, row.labelList[ 2 ].effectStyle );
		Assert.Equal( "-1", row.labelList[ 12 ].text );

		// The ranking: strokes over par, then points; one who gave up is last.
		other.count[ 0 ] = 3; me.count[ 0 ] = 4; other.score[ 0 ] = 5; me.score[ 0 ] = 9;
		CommonDataCenter.m_PVPUserInfoUI_ItemList.Insert( 0, new PVPUserInfoUI_Item { slotNum = 2, is_give_up = true } );
		GameManager.GetInGameUI().Menu.OnBtn_Ranking();
		InGame_Popup_PVPProgress progress = PanelManager.GetPanel( "InGame_PVPProgress" ).GetComponent<InGame_Popup_PVPProgress>();
		Assert.True( progress.gameObject.activeSelf );
		Assert.Equal( new[] { 1, 0, 2 }, progress.ranking.ConvertAll( x => x.slotNum ) );
		Assert.Equal( "1. Bob", progress.label_Rows[ 0 ].text );
	}
}
