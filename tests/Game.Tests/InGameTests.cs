using System;
using System.IO;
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
	GameManager StartStage( int step = 11010 )
	{
		Assert.True( TableLoader.Load( Path.Combine( AppContext.BaseDirectory, "Data" ) ) );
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
		GameManager.GetInGameUI().ClubChanger.OnBtn_Wedge();
		Assert.Equal( 90f, GameManager.shot_max_distance );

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
		float angle = GameManager.current_angle;
		Swing( 0.8f, 0.5f );
		// A nice shot off the tee: the swing freezes at the hit, then the ball flies.
		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.NICESHOT_STOP, 5f ) );
		// The server's answer: 230 × the gauge, scattered within the landing area's radius (3).
		Assert.Equal( 1, Server.Stage.shots );
		Assert.InRange( Gm.ShotInfo.decided_shot_distance, 230f * 0.8f - 3f, 230f * 0.82f + 3f );
		float carry = Gm.ShotInfo.decided_shot_distance;

		Assert.True( Engine.RunUntil( () => Gm.GetState() == InGameState.FLYING, 5f ) );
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
}
