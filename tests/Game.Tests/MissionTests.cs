using System.Collections.Generic;
using Shared;
using UnityEngine;
using Xunit;

public class MissionTests : ServerTest
{
	/// <summary>
	/// Taken once per test, after the login, and reused by every Open and tab click in it.
	/// </summary>
	Panel_AchievementList popup;

	public MissionTests()
	{
		// Logs in first, so the popup's requests go out with this session's token and key.
		Login();
		popup = MailPanels.AchievementList();
	}

	/// <summary>
	/// Ids of the shown achievement cells in order. Cells without cellInfo are skipped, so a list
	/// that is still filling gives fewer ids or none.
	/// </summary>
	List<int> Shown()
	{
		return LobbyUi.Active<UIWrapContentCell_Achievement>( popup.WrapContent_Achievement ).FindAll( c => c.cellInfo != null ).ConvertAll( c => c.cellInfo.id );
	}

	/// <summary>
	/// -1 opens with no mission picked. Waits up to 5 s for the first filled cell, so the asserts
	/// never read an empty list.
	/// </summary>
	void Open( int missionIdx = -1 )
	{
		popup.ShowPopup( missionIdx );
		Engine.RunUntil( () => Shown().Count > 0, 5f );
	}

	[Fact]
	public void DailyWeeklyAndProgressListsWithTabMarksCountdownAndQueries()
	{
		Open();

		Assert.Equal( new List<int> { 101, 102 }, Shown() );
		Assert.Equal( "3/3", LobbyUi.Active<UIWrapContentCell_Achievement>( popup.WrapContent_Achievement )[ 0 ].Label_Progress.text );
		Assert.Equal( UIButtonColor.State.Disabled, popup.RadioButton_Category.buttons[ 0 ].state );
		Assert.True( popup.Sprite_DailyNewIcon.gameObject.activeSelf );
		Assert.False( popup.Sprite_WeeklyNewIcon.gameObject.activeSelf );
		Assert.True( popup.Sprite_ProgressNewIcon.gameObject.activeSelf );
		Assert.Matches( @"^\d\d:\d\d:\d\d " + Localization.Get( "MAIN_FRIENDS_DESC_TIME_LEFT" ) + "$", popup.Label_RemainTime.text );
		string countdown = popup.Label_RemainTime.text;
		// The countdown follows server time, not real time: moving it an hour on must change the
		// label once frames run.
		Time_Handler.ServerTime = Time_Handler.ServerTime.AddHours( 1 );
		Engine.RunFor( 1.1f );
		Assert.NotEqual( countdown, popup.Label_RemainTime.text );

		popup.OnClick_WeeklyMButton();
		Assert.Equal( new List<int> { 201, 202 }, Shown() );
		// Unlike the daily one, the weekly countdown may start with a day part such as "2d ".
		Assert.Matches( @"^(\dd )?\d\d:\d\d:\d\d " + Localization.Get( "MAIN_FRIENDS_DESC_TIME_LEFT" ) + "$", popup.Label_RemainTime.text );

		// Progress: the player's cleared mission waiting for its reward, then the first steps not yet started.
		popup.OnClick_ProgressMButton();
		Assert.Equal( new List<int> { 1001, 2001 }, Shown() );
		Engine.RunFor( 1.1f );
		Assert.Equal( Localization.Get( "SHOP_ALL_TITLE_NONE" ), popup.Label_RemainTime.text );
		Assert.True( popup.isProgressMissionCleared( 1001 ) );
		Assert.False( popup.isProgressMissionRewarded( 1001 ) );
		Assert.False( popup.isProgressMissionCleared( 2001 ) );
		Assert.False( popup.isProgressMissionCleared( 3001 ) );

		popup.OnClick_CloseButton();
		Engine.RunFor( 1.1f );
		Assert.False( popup.gameObject.activeSelf );
	}

	[Fact]
	public void OpeningOnAProgressMissionScrollsTheListToIt()
	{
		// Opening on a progress mission switches to the progress tab, and the list starts one step
		// before that mission.
		Open( 3001 );

		Assert.Equal( eMissionType.PROGRESS, popup.listType );
		Assert.Equal( new List<int> { 2001, 3001 }, Shown() );
		Assert.Equal( UIButtonColor.State.Disabled, popup.RadioButton_Category.buttons[ 2 ].state );
	}
}
