using Shared;
using UnityEngine;
using Xunit;

public class ClubSkinTests : ServerTest
{
	readonly Panel_ClubSkinChange m_panel;
	int m_changedTo;

	/// <summary>The player as the login leaves them: 12 stars won, the server's money and skins, four level 1 clubs (gear score 4), skin 1000 worn.</summary>
	public ClubSkinTests()
	{
		CommonDataCenter.m_userInfo = new UserInfo { gameNick = Server.Player.gameNick };
		Server.Player.star = 12;
		CommonDataCenter.m_GlobalStageModeData.aquired_star = Server.Player.star;
		CommonDataCenter.SetGOLD( Server.Player.gold );
		// SetCASH takes a short; the cast wraps a server value above 32767.
		CommonDataCenter.SetCASH( (short)Server.Player.cash );
		// Clubs 100001 to 100004, sequence 1 to 4, each at level 1: one gear point each, 4 in all.
		for ( int i = 1; i <= 4; i++ )
			CommonDataCenter.m_Inventory.AddBaseClubFromInstance( new Global_BaseClubItemInstance { item_index = 100000 + i, item_seq = i } );
		// Added without the flag set, as the login's inventory would hold them.
		foreach ( Global_ClubSkinItemInstance skin in Server.Player.clubSkins )
			CommonDataCenter.m_Inventory.AddClubSkinFromInstance( skin, false );
		CommonDataCenter.SetCharacterDetailInstance( Server.Player.character );

		m_panel = Ui.Build<Panel_ClubSkinChange>( "Panel_ClubSkinChange", null, false );
		m_panel.Prefab_ClubSkinCard = Ui.Prefab<ClubSkinCard>( "ClubSkinCard" );
		// Records the index the panel reports, checked after equipping.
		m_panel.Action_OnChangedClubSkin = index => m_changedTo = index;
	}

	/// <summary>The tutorial manager outlives the engine: the next test starts without it.</summary>
	public override void Dispose()
	{
		Tutorial_Manager.Instance.is_tutorial = false;
		base.Dispose();
	}

	ClubSkinCard Card( int index )
	{
		// A skin index the panel made no card for throws.
		return m_panel.Dict_ClubSkinCard[ index ];
	}

	[Fact]
	public void CarouselShowsConditionsSkillsAndButtonsObtainsAndEquipsAfterTheTutorialQuestion()
	{
		m_panel.ShowPopup( 1000 );
		// The first opening asks about the tutorial; confirming starts the intro state checked
		// below.
		TopPopup<Popup_AskTutorial>().OnButton_Confirm();
		Engine.Step();
		Assert.Equal( eTutorialState_Global.CLUB_SKIN_CHANGE_INTRO, Tutorial_Manager.Instance.tutorial_state );
		m_panel.Tutorial_OnExit();
		m_panel.HidePopup();
		// Reopened after the tutorial is left, the question is not asked again.
		m_panel.ShowPopup( 1000 );
		Engine.Step();
		Assert.Null( Object.FindObjectOfType<Popup_AskTutorial>() );

		// Worn skin in the middle, the others around it, wrapping at the ends.
		Assert.Equal( Localization.Get( "LOCKER_TITLE_BUTTON_EQUIPPED_CLUB_SKIN" ), m_panel.Label_OKButton.text );
		Assert.False( m_panel.Button_OK.isEnabled );
		// Cards 1001 to the right and 1004 to the left of the worn 1000: the five skins wrap
		// around.
		Assert.Equal( new Vector3( 100.5f, 76.5f, 0f ), Card( 1001 ).transform.localPosition );
		Assert.Equal( new Vector3( -100.5f, 76.5f, 0f ), Card( 1004 ).transform.localPosition );
		Card( 1004 ).Button_Card.SendMessage( "OnClick" );
		Assert.Equal( "100", m_panel.Label_ReqStarCount.text );
		// From 1004: left to 1003, then right to 1004, 1000 and 1001.
		m_panel.OnButton_Left();
		m_panel.OnButton_Right();
		m_panel.OnButton_Right();
		m_panel.OnButton_Right();

		// 1001: 10 stars to get (12 won), gear score 4 to wear: it can be got.
		Assert.Equal( "10", m_panel.Label_ReqStarCount.text );
		Assert.Equal( "12", m_panel.Label_AcqStarCount.text );
		Assert.Equal( "4", m_panel.Label_AcqGearScore.text );
		Assert.Equal( Localization.Get( "SKILL_NAME_501" ) + "\n" + Localization.Get( "SKILL_NAME_502" ), Card( 1001 ).Label_Skills.text );
		Assert.Equal( Localization.Get( "LOCKER_TITLE_BUTTON_OBTAIN_CLUB_SKIN" ), m_panel.Label_OKButton.text );
		Assert.True( m_panel.Button_OK.isEnabled );
		var details = Ui.Build<Popup_ClubSkinSkillInfo>( "Popup_ClubSkinSkillInfo", null, false );
		m_panel.OnButton_ClubSkinCard( Card( 1001 ) );
		Assert.Equal( Localization.Get( "SKILL_NAME_501" ) + "\n" + Localization.Get( "SKILL_NAME_502" ), details.Label_Skills.text );
		var help = Ui.Build<Panel_TotalHelp>( "Panel_TotalHelp", null, false );
		m_panel.OnButton_GearScoreHelp();
		Assert.Equal( Localization.Get( "HELP_CLUB_3" ), help.Label_Help.text );
		// 1002, 1003, then 1004, which needs 100 stars against the 12 won, so it cannot be got.
		m_panel.OnButton_Right();
		m_panel.OnButton_Right();
		m_panel.OnButton_Right();
		Assert.Equal( Localization.Get( "LOCKER_TITLE_BUTTON_OBTAIN_CLUB_SKIN" ), m_panel.Label_OKButton.text );
		Assert.False( m_panel.Button_OK.isEnabled );
		// Round past the end to 1000 and back to 1001.
		m_panel.OnButton_Right();
		m_panel.OnButton_Right();

		m_panel.OnButton_OK();
		Popup2 equip = TopPopup<Popup2>();
		Assert.Equal( Localization.Get( "LOCKER_DESC_POPUP_CLUB_SKIN_OBTAINED_QUESTION" ), equip.contentLabel.text );
		Assert.True( Card( 1001 ).IsPossessedClubSkin );
		// Entry 1 follows the login's worn skin in the server's list.
		Assert.Equal( 1001, Server.Player.clubSkins[ 1 ].item_index );
		equip.OnButton_Confirm();
		Assert.Equal( Localization.Get( "LOCKER_DESC_POPUP_CLUB_SKIN_CHANGED" ), TopPopup<Popup1>().contentLabel.text );
		Assert.Equal( 1001, CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index );
		Assert.Equal( new[] { 501, 502 }, CommonDataCenter.GetCharacterDetail().club_skin_instance.skill_index );
		Assert.Equal( 1001, Server.Player.character.club_skin.index );
		Assert.Equal( 1001, m_changedTo );
		Assert.Equal( Localization.Get( "LOCKER_TITLE_BUTTON_EQUIPPED_CLUB_SKIN" ), m_panel.Label_OKButton.text );
		m_panel.OnButton_ShowDetail();
		// Once owned, the details give each skill's level.
		Assert.Equal( Localization.Get( "SKILL_NAME_501" ) + " Lv.1\n" + Localization.Get( "SKILL_NAME_502" ) + " Lv.1", details.Label_Skills.text );
	}

	[Fact]
	public void BuyingTakesGoldOrGemsAndAShortfallIsRefused()
	{
		var confirm = Ui.Build<Popup_BuyClubSkin>( "Popup_BuyClubSkin", null, false );
		// Leaving the tutorial first keeps its question off the stack.
		m_panel.Tutorial_OnExit();
		m_panel.ShowPopup( 1002 );
		Assert.Equal( "gold", m_panel.Sprite_OKTrophy.spriteName );
		// 1002 costs 5,000 gold, more than the server's player starts with, hence the shortage
		// popup.
		Assert.Equal( "5,000", m_panel.Label_OKButton.text );
		m_panel.OnButton_OK();
		Assert.Equal( Localization.Get( "POPUP1_13" ), TopPopup<Popup1>().contentLabel.text );
		TopPopup<Popup1>().OnButton_Confirm();

		Server.Player.gold = 6000;
		CommonDataCenter.SetGOLD( 6000 );
		m_panel.OnButton_OK();
		Assert.True( confirm.gameObject.activeSelf );
		// The buy is allowed even with too few stars and too low a gear score; both are only
		// flagged.
		Assert.True( confirm.GameObject_NotEnoughStar.activeSelf );
		Assert.True( confirm.GameObject_NotEnoughGearScore.activeSelf );
		confirm.OnButton_OK();
		Popup2 next = TopPopup<Popup2>();
		Assert.Equal( Localization.Get( "LOCKER_DESC_POPUP_CLUB_SKIN_OBTAINED" ) + "\n" + Localization.Get( "LOCKER_DESC_MOVE_CLUB_ENCHANT" ), next.contentLabel.text );
		// 6,000 less the 5,000 price.
		Assert.Equal( 1000, CommonDataCenter.GetGOLD() );
		Assert.Equal( Localization.Get( "LOCKER_TITLE_BUTTON_EQUIP_CLUB_SKIN" ), m_panel.Label_OKButton.text );
		next.OnButton_Cancel();

		// With the buy popup gone, the gem purchase below is confirmed through a Popup2.
		Object.Destroy( confirm.gameObject );
		m_panel.OnButton_Right();
		// The sprite name is compared as the panel sets it.
		Assert.Equal( "trohpy", m_panel.Sprite_OKTrophy.spriteName );
		m_panel.OnButton_OK();
		Assert.Equal( Localization.Get( "POPUP1_86" ), TopPopup<Popup1>().contentLabel.text );
		TopPopup<Popup1>().OnButton_Confirm();
		Server.Player.cash = 60;
		CommonDataCenter.SetCASH( 60 );
		m_panel.OnButton_OK();
		TopPopup<Popup2>().OnButton_Confirm();
		// 60 less the 50-gem price of 1003 leaves 10.
		Engine.RunUntil( () => CommonDataCenter.GetCASH() == 10, 5f );
		Assert.Equal( 10, Server.Player.cash );
		// The login's 1000 plus 1002 and 1003.
		Assert.Equal( 3, CommonDataCenter.m_Inventory.GetPlayerClubSkins().Count );
	}

	[Fact]
	public void PassiveOptionsListTheClubsOptionsAtItsLevelAndClose()
	{
		var camera = new GameObject( "PopupCamera" ).AddComponent<Camera>();
		var popup = Ui.Build<Popup_PassiveOptionInfo>( "Popup_PassiveOptionInfo", camera.transform, false );
		// Three rows for two options: the third is left hidden, so the active labels read below
		// are just the two.
		for ( int i = 0; i < 3; i++ )
		{
			var row = new GameObject( "Row" + i );
			row.transform.SetParent( popup.WrapContent_Passive.transform, false );
			row.AddComponent<UILabel>();
		}

		// At club level 2 the options read +6 and +4.5.
		popup.ShowPopup( new Global_BaseClubItemInstance { item_index = 100001, club_level = 2 }, 1 );
		UILabel[] rows = popup.WrapContent_Passive.GetComponentsInChildren<UILabel>();
		Assert.Equal( new[] { Localization.Get( eEnchantBonusType.GB_INC_DISTANCE_METER.ToString() ) + " +6", Localization.Get( eEnchantBonusType.GB_DEC_LANDING_AREA.ToString() ) + " +4.5" }, System.Array.ConvertAll( rows, r => r.text ) );
		Assert.Same( camera, popup.Viewport_PassiveWrapContent.sourceCamera );
		popup.OnButton_Close();
		Assert.False( popup.gameObject.activeSelf );
	}
}
