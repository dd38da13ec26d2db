using System.Collections.Generic;
using Shared;
using UnityEngine;
using Xunit;

public class MailTests : ServerTest
{
	Panel_MailBox box;
	CommonTopMenuGlobal topMenu;

	public MailTests()
	{
		Login();
		CommonDataCenter.m_userInfo = new UserInfo { gameNick = Server.Player.gameNick };
		CommonDataCenter.SetGOLD( Server.Player.gold );
		// SetCASH takes a short.
		CommonDataCenter.SetCASH( (short)Server.Player.cash );
		CommonDataCenter.SetTEEPEG( Server.Player.teepeg );
		CommonDataCenter.m_NoticeList = new List<NoticeInfo> { new NoticeInfo { seqNoticeID = 9001, contents = "The course is closed on Monday for the greens to be cut again." } };
		topMenu = Scenes.BuildTopMenu();
		BuildMailBox();
	}

	void BuildMailBox()
	{
		box = MailPanels.MailBox();
		MailPanels.RewardPopups();
	}

	void Open()
	{
		// Zeroing the count lets the wait below detect the server's reply.
		CommonDataCenter.mail_count = 0;
		box.ShowMailBox();
		Engine.RunUntil( () => CommonDataCenter.mail_count > 0, 5f );
	}

	List<MailBoxItem> Rows()
	{
		return LobbyUi.Active<MailBoxItem>( box.WrapContent_MailBox );
	}

	MailBoxItem Row( string title )
	{
		return Rows().Find( r => r.Label_Content.text.StartsWith( title ) );
	}

	/// <summary>OK on the row, then frames until the mail is gone from the server and the list is drawn again.</summary>
	void Claim( MailBoxItem row, long seq )
	{
		row.OnBtn_OK();
		// After the server drops the mail, a few more seconds let the list redraw and the reward
		// pop-ups open.
		Engine.RunUntil( () => Server.Player.mails.Exists( m => m.seqMailID == seq ) == false, 5f );
		Engine.RunFor( 4f );
	}

	[Fact]
	public void ShowMailBoxListsEachTabWithNewMarkersTakeAllAndAnExpandingNotice()
	{
		Open();

		Assert.True( box.gameObject.activeSelf );
		// 11 = 1 costume mail + 2 tee mails + 7 gifts on the server, plus 1 unread notice.
		Assert.Equal( 11, CommonDataCenter.mail_count );
		// The notice tab is made after the markers are set, so its marker shows from the next redraw on.
		Assert.Equal( new[] { true, true, true, false }, System.Array.ConvertAll( box.Sprite_CategoryNewMail, m => m.gameObject.activeSelf ) );
		Assert.StartsWith( "Costume Pick Ticket", Rows()[ 0 ].Label_Content.text );
		Assert.Single( Rows() );
		Assert.False( box.Btn_GetAll.gameObject.activeSelf );

		box.OnBtn_TeeTap();
		Assert.True( box.Sprite_CategoryNewMail[ 3 ].gameObject.activeSelf );
		Assert.Equal( 2, Rows().Count );
		Assert.Equal( Localization.Get( "ALL_NAME_MAIL_TEE" ), Rows()[ 1 ].Label_Title.text );
		Assert.True( box.Btn_GetAll.gameObject.activeSelf && box.Btn_GetAll.isEnabled );

		box.OnBtn_GiftTap();
		Assert.Equal( 7, Rows().Count );
		Assert.Equal( "giftbox_02s", Row( "Random Box" ).Sprite_Icon.spriteName );
		Assert.True( box.Btn_GetAll.isEnabled );

		box.OnBtn_NoticeTap();
		Assert.False( box.WrapContent_MailBox.gameObject.activeSelf );
		Assert.False( box.Btn_GetAll.gameObject.activeSelf );
		MailBoxItem notice = LobbyUi.Active<MailBoxItem>( box.Table_Notice )[ 0 ];
		Assert.True( notice.Button_Arrow.gameObject.activeSelf );
		// The long notice starts collapsed at height 28, and the arrow expands it to 140.
		Assert.Equal( 28, notice.Label_Content.height );
		notice.OnBtn_Arrow();
		Assert.Equal( 140, notice.Label_Content.height );
		Assert.Equal( "message_02", notice.Button_Arrow.normalSprite );
	}

	[Fact]
	public void ClaimingOneCreditsMoneyOrRefreshesTheInventoryAndShowsWhatCameIn()
	{
		Open();
		box.OnBtn_GiftTap();

		Claim( Row( "Gold" ), 104 );
		// 1000 gold plus the 500 from the mail.
		Assert.Equal( 1500, CommonDataCenter.GetGOLD() );
		Assert.Equal( 1500, Server.Player.gold );
		Assert.Equal( 1500, topMenu.Gold );
		Assert.True( box.Popup_ReceiveAll.activeSelf );
		Assert.Equal( "Gold X 500", LobbyUi.Active<MailReceiveAllItem>( box.WrapContent_MailAll )[ 0 ].Label_Item.text );
		Assert.Equal( 6, Rows().Count );

		Claim( Row( "Distance Ball" ), 109 );
		var detail = PanelManager.GetPanel( "Popup_RewardDetail" ).GetComponent<Popup_RewardDetail>();
		Assert.True( detail.gameObject.activeSelf );
		Assert.Equal( "Distance Ball", detail.Label_Name.text );
		Assert.Equal( 1, DataManager.GetData_Byte( Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 0 ) );

		Claim( Row( "Card Pack Costume" ), 110 );
		var card = PanelManager.GetPanel( "Popup_CardPackResult" ).GetComponent<Popup_CardPackResult>();
		Assert.True( card.gameObject.activeSelf );
		Assert.Equal( "Card Pack Costume", card.Label_ItemName.text );
		Assert.NotNull( CommonDataCenter.m_Inventory.GetClothesItem( card.m_cardInstance.item_seq ) );

		Claim( Row( "Enchant Stone" ), 106 );
		Assert.Equal( 2, NSUtils.GetRemainEnchantStoneCount() );
		// Four of the seven gifts have been claimed, leaving 3.
		Assert.Equal( 3, Rows().Count );
	}

	[Fact]
	public void ARandomBoxShowsItsEffectBeforeItsContentIsGranted()
	{
		Open();
		box.OnBtn_GiftTap();
		// The box may pay out in gold or tees, so their sum is compared.
		int before = CommonDataCenter.GetGOLD() + CommonDataCenter.GetTEEPEG();

		Row( "Random Box" ).OnBtn_OK();
		Engine.RunUntil( () => box.Popup_RandomBox.activeSelf, 5f );
		Assert.True( box.RandomBox_Ef[ 0 ].activeSelf );
		Assert.False( box.RandomBox_Ef[ 1 ].activeSelf );
		Assert.Equal( before, CommonDataCenter.GetGOLD() + CommonDataCenter.GetTEEPEG() );

		// The effect plays for about 2 s before the content is granted, and the popup closes about
		// 1 s later.
		Engine.RunFor( 2.1f );
		Assert.NotEqual( before, CommonDataCenter.GetGOLD() + CommonDataCenter.GetTEEPEG() );
		Engine.RunFor( 1.1f );
		Assert.False( box.Popup_RandomBox.activeSelf );
		Assert.False( box.RandomBox_Ef[ 0 ].activeSelf );
	}

	[Fact]
	public void TakeAllSumsTheRewardsPerItemShowsThemAndEmptiesTheTab()
	{
		Open();
		box.OnBtn_TeeTap();
		box.OnBtn_TakeAll();
		Engine.RunUntil( () => box.Popup_ReceiveAll.activeSelf, 5f );
		Engine.Step();

		// Both tee mails are summed into one row: 5 + 8 = 13 on the client and on the server.
		Assert.Equal( new[] { "Tee X 8" }, LobbyUi.Active<MailReceiveAllItem>( box.WrapContent_MailAll ).ConvertAll( r => r.Label_Item.text ) );
		Assert.Equal( 13, CommonDataCenter.GetTEEPEG() );
		Assert.Equal( 13, Server.Player.teepeg );
		Assert.Empty( Rows() );
		Assert.True( box.label_empty.gameObject.activeSelf );

		box.OnBtn_ReceiveAllClose();
		Engine.RunFor( 1.1f );
		Assert.False( box.Popup_ReceiveAll.activeSelf );

		box.OnBtn_GiftTap();
		box.OnBtn_TakeAll();
		Engine.RunUntil( () => box.Popup_ReceiveAll.activeSelf, 5f );
		Engine.Step();
		// 1000 + 700 gold and 20 + 10 gems; the three rows left are ones Take All does not claim,
		// so the button is disabled.
		Assert.Equal( new[] { "Gold X 700", "Gem X 10", "Enchant Stone Lv1 X 2" }, LobbyUi.Active<MailReceiveAllItem>( box.WrapContent_MailAll ).ConvertAll( r => r.Label_Item.text ) );
		Assert.Equal( 1700, CommonDataCenter.GetGOLD() );
		Assert.Equal( 30, CommonDataCenter.GetCASH() );
		Assert.Equal( 2, NSUtils.GetRemainEnchantStoneCount() );
		Assert.Equal( 3, Rows().Count );
		Assert.False( box.Btn_GetAll.isEnabled );
	}

	[Fact]
	public void AReadNoticeStaysReadAcrossRunsAndTheTestMailIsAddedAndListed()
	{
		Open();
		box.OnBtn_NoticeTap();
		LobbyUi.Active<MailBoxItem>( box.Table_Notice )[ 0 ].OnBtn_OK();
		// Reading the notice removes it from the count, 11 to 10.
		Assert.Equal( 10, CommonDataCenter.mail_count );
		Assert.Empty( LobbyUi.Active<MailBoxItem>( box.Table_Notice ) );

		Relaunch();
		Scenes.BuildKeptObjects();
		SceneChanger.instance.Initialize();
		Login();
		// After relaunch, 9001 stays read and only 9002 is listed, so the count is 10 mails + 1
		// notice = 11.
		CommonDataCenter.m_NoticeList = new List<NoticeInfo> { new NoticeInfo { seqNoticeID = 9001 }, new NoticeInfo { seqNoticeID = 9002 } };
		BuildMailBox();
		Open();
		Assert.Equal( 11, CommonDataCenter.mail_count );
		box.OnBtn_NoticeTap();
		Assert.Single( LobbyUi.Active<MailBoxItem>( box.Table_Notice ) );

		// One mail is added on the server (10 to 11); the client count also includes the unread
		// notice, giving 12.
		box.SEND_MAILADD_PACKET();
		Engine.RunUntil( () => CommonDataCenter.mail_count == 12, 5f );
		Assert.Equal( 12, CommonDataCenter.mail_count );
		Assert.Equal( 11, Server.Player.mails.Count );
		box.OnBtn_GiftTap();
		// The added mail lands in the gift tab, 7 to 8.
		Assert.Equal( 8, Rows().Count );
	}

	[Fact]
	public void AMailGoneFromTheServerIsReportedAndNothingIsCredited()
	{
		Open();
		box.OnBtn_GiftTap();
		// The mail is removed on the server only, so the client still lists it and the claim fails
		// with gold left at 1000.
		Server.Player.mails.RemoveAll( m => m.seqMailID == 104 );

		Row( "Gold" ).OnBtn_OK();
		Assert.Equal( Localization.Get( "ERR_WRONG_PARAMS" ), TopPopup<Popup1>().contentLabel.text );
		Assert.Equal( 1000, CommonDataCenter.GetGOLD() );
		Assert.False( box.Popup_ReceiveAll.activeSelf );
		Assert.Equal( 7, Rows().Count );
	}
}
