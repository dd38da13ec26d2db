using System;
using System.Linq;
using ChatServer;
using GameServer;
using Shared;
using UnityEngine;
using Xunit;

public class TopMenuTests : ServerTest
{
	CommonTopMenuGlobal BuildMenu( int gold, int gems, int tees )
	{
		CommonDataCenter.SetGOLD( gold );
		CommonDataCenter.SetCASH( (short)gems );
		CommonDataCenter.SetTEEPEG( tees );
		CommonTopMenuGlobal menu = Scenes.BuildTopMenu();
		Engine.Step();
		return menu;
	}

	[Fact]
	public void MoneyCountsUpTeesRefillAndTheBuyButtonsOpenTheShopTab()
	{
		CommonTopMenuGlobal menu = BuildMenu( 1000, 50, 20 );
		Assert.Equal( "1,000", menu.Text_Gold.text );
		Assert.Equal( "50", menu.Text_Gem.text );
		Assert.Equal( "20/20", menu.Text_Teepeg.text );
		Assert.Equal( "00:00", menu.Text_Teepeg_RemainTime.text );

		// More gems count up over 4 s with the get effect on; a spent tee shows the spend effect.
		CommonDataCenter.SetCASH( 150 );
		CommonDataCenter.SetTEEPEG( 19 );
		CommonTopMenuGlobal.UpdateTopMenu();
		Assert.True( menu.Get_Effect[ 1 ].activeSelf && menu.Sell_Effect[ 0 ].activeSelf );
		Engine.RunFor( 0.5f );
		int shown = int.Parse( menu.Text_Gem.text );
		Assert.InRange( shown, 51, 149 );
		Engine.RunFor( 4f );
		Assert.Equal( "150", menu.Text_Gem.text );
		Assert.False( menu.Get_Effect[ 1 ].activeSelf );
		Assert.Equal( "19/20", menu.Text_Teepeg.text );

		// Below the maximum the refill counts down, and a tee comes when it runs out.
		Assert.StartsWith( "[FFFFFF]09:5", menu.Text_Teepeg_RemainTime.text );
		Time_Handler.serverTimeOffset += TimeSpan.FromSeconds( Time_Handler.TEEPEG_CHARGE_SECONDS );
		Engine.Step( 2 );
		Assert.Equal( 20, CommonDataCenter.GetTEEPEG() );
		Assert.Equal( "20/20", menu.Text_Teepeg.text );
		Time_Handler.serverTimeOffset = TimeSpan.Zero;

		// The buy buttons open the cash shop at their tab, until they are locked.
		Panel_CashShop shop = PanelManager.GetPanel( "CashShopPopup" ).GetComponent<Panel_CashShop>();
		menu.OnButton_ChargeGold();
		Assert.True( Panel_CashShop.isActive() );
		Assert.Equal( eGlobal_ItemType.GOLD, shop.m_CurrentTab );
		menu.OnButton_ChargeTeepeg();
		Assert.Equal( eGlobal_ItemType.PLAY_TOKEN, shop.m_CurrentTab );
		menu.OnButton_ChargeTrophy();
		Assert.Equal( eGlobal_ItemType.CASH, shop.m_CurrentTab );
		menu.LockButton( true );
		Assert.All( menu.buttonColliders, c => Assert.False( c.enabled ) );
		menu.LockButton( false );
		Assert.All( menu.buttonColliders, c => Assert.True( c.enabled ) );
	}

	[Fact]
	public void BragNoticesFromChatAreQueuedAndShown()
	{
		Login();
		Ui.Texts( "NOTIFY_PVP_WIN", "{0} won {1} matches in a row!" );
		CommonDataCenter.m_userInfo = new UserInfo { gameNick = Server.Player.gameNick };
		UseChatServers( Server.Chat.Endpoint );
		CommonTopMenuGlobal menu = BuildMenu( 1000, 50, 20 );
		Panel_LobbyChat chat = Scenes.LobbyPanel<Panel_LobbyChat>( "Main_LobbyChat" );
		ChatConnector.Instance.ConnectToRandomServer();
		Assert.True( Pump( () => ChatConnector.Instance.m_Initialized ) );

		// Bob, on a second chat link, tells everyone of his wins.
		Server.Chat.Users[ 2002 ] = new ChatUser { Nick = "Bob" };
		new ChatPeer( Server.Chat.Endpoint, 2002 ).Send( ChatPacket.SUB.CS_UserNotify, new CS_UserNotify { userNotify = new UserNotifyClass { userName = "Bob", notifyType = eNotifyType.PVP_WIN, winCount = 5 } } );

		Assert.True( Pump( () => PanelManager.GetPanel( "ViewEquipNotifyTop" ) != null ) );
		Popup_InGameNotify notice = PanelManager.GetPanel( "ViewEquipNotifyTop" ).GetComponent<Popup_InGameNotify>();
		Assert.Equal( "Bob won 5 matches in a row!", notice.contentLabel.text );
		Assert.Empty( CommonDataCenter.notifyQueue );
		Assert.Equal( new System.Collections.Generic.KeyValuePair<eChatMsgType, string>( eChatMsgType.SYSTEM, "Bob won 5 matches in a row!" ), chat.m_ChatList.Single() );

		// The shown one keeps its time while at most 11 wait, the oldest going first; a kind without a text is not queued.
		for ( int i = 0; i < 12; i++ )
			menu.SetNotifyText( new UserNotifyClass { userName = "N" + i, notifyType = eNotifyType.PVP_WIN, winCount = i } );
		menu.SetNotifyText( new UserNotifyClass { userName = "X", notifyType = eNotifyType.GET_LEGEND_CLOTHES } );
		Assert.Equal( 11, CommonDataCenter.notifyQueue.Count );
		Assert.Equal( "N1 won 1 matches in a row!", CommonDataCenter.notifyQueue.Peek() );
		Engine.RunFor( 14.5f );
		Assert.Equal( "Bob won 5 matches in a row!", notice.contentLabel.text );
		// Each then shows in turn for 15 s, and the notice goes when none is left.
		Engine.RunFor( 1f );
		Assert.Equal( "N1 won 1 matches in a row!", notice.contentLabel.text );
		Engine.RunFor( 150f );
		Assert.Equal( "N11 won 11 matches in a row!", notice.contentLabel.text );
		Assert.Empty( CommonDataCenter.notifyQueue );
		Engine.RunFor( 15f );
		Assert.Null( PanelManager.GetPanel( "ViewEquipNotifyTop" ) );
		ChatConnector.Instance.Reset();
	}

}
