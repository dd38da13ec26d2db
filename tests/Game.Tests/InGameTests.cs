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
}
