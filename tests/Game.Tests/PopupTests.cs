using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PopupTests : EngineTest
{
	/// <summary>
	/// One count per callback; the test checks the totals.
	/// </summary>
	int m_confirmed, m_cancelled;

	public PopupTests()
	{
		Scenes.BuildKeptObjects();
	}

	void Ok() { m_confirmed++; }
	void No() { m_cancelled++; }

	/// <summary>The popup shows the text; its button runs the callback and the popup is gone.</summary>
	static void Press<T>( string text, Func<T, string> shown, Action<T> button ) where T : Component
	{
		// One frame first, so the popup opened by the View call exists before it is looked up.
		Engine.Step();
		T popup = Object.FindObjectOfType<T>();
		Assert.Equal( text, shown( popup ) );
		button( popup );
		// Destroy takes effect only at the end of a frame, so one is stepped before checking that
		// the popup is gone.
		Engine.Step();
		Assert.Null( Object.FindObjectOfType<T>() );
		Assert.False( PopupManager.IsPopupActive() );
	}

	[Fact]
	public void EachViewShowsItsPopupWhoseButtonsRunTheCallbackAndCloseIt()
	{
		PopupManager.ViewPopup1( "one", Ok );
		Press<Popup1>( "one", p => p.contentLabel.text, p => p.OnButton_Confirm() );
		PopupManager.ViewPopup2( "two", Ok, No );
		Press<Popup2>( "two", p => p.contentLabel.text, p => p.OnButton_Cancel() );
		PopupManager.ViewPopupPVPInvite( "Friend", "http://cdn/friend.png", Ok, No );
		Press<Popup_PVPInvite>( "Friend", p => p.nicknameLabel.text, p => p.OnButton_Deny() );
		PopupManager.ViewLoginNotice( "notice", Ok );
		Press<Popup_Notice>( "notice", p => p.contentLabel.text, p => p.OnButton_Confirm() );
		PopupManager.ViewPopupUseGold( "buy?", 100, true, Ok, No );
		Press<Popup_UseGold>( "100", p => p.goldLabel.text, p => p.OnButton_Confirm() );
		PopupManager.ViewPopupUseWealth( "use?", false, Shared.eGlobal_ItemType.GOLD, 5, Ok, No );
		Press<Popup_UseWealth>( "use?", p => p.contentLabel.text, p => p.OnButton_Close() );
		PopupManager.ViewPopupTextBox( "title", "text", Ok );
		Press<Popup_TextBox>( "text", p => p.Label_Description.text, p => p.OnClick_OK() );
		PopupManager.ViewPopupChannelOption( NMChannel.Facebook, new NMResult(), Ok, No, null, "prev" );
		Press<Popup_SelectChannelOption>( "Facebook  prev", p => p.contentLabel.text, p => p.OnButton_Right() );
		PopupManager.ViewAskTutorial( "tutorial?", Ok, No );
		Press<Popup_AskTutorial>( "tutorial?", p => p.contentLabel.text, p => p.OnButton_Confirm() );
		PopupManager.ViewChallengeRecharge( Ok, No );
		// Nothing is read from this popup: null is compared with null.
		Press<Popup_ChallengeRecharge>( null, p => null, p => p.OnBtn_Close() );
		PopupManager.ViewQuickBuy( 4, Shared.eGlobal_ItemType.PLAY_TOKEN );
		Press<Popup_QuickBuy>( "Tee", p => p.itemLabel.text, p => p.OnButton_Cancel() );
		// Confirms from Popup1, Notice, UseGold, TextBox and AskTutorial; cancels from Popup2,
		// PVPInvite, UseWealth's close, the channel option's right button and ChallengeRecharge.
		// QuickBuy is given no callback.
		Assert.Equal( 5, m_confirmed );
		Assert.Equal( 5, m_cancelled );

		PopupManager.ViewInGameNotify( "hole finished" );
		PopupManager.ViewAgreeAlarm( "agreed" );
		// At 2 s the alarm still shows, by 3 s it is gone, and the notify is still up until some
		// time before 16 s.
		Engine.RunFor( 2f );
		Assert.Equal( "agreed", Object.FindObjectOfType<Popup_AgreeAlarm>().contentLabel.text );
		Engine.RunFor( 1f );
		Assert.Null( Object.FindObjectOfType<Popup_AgreeAlarm>() );
		Assert.Equal( "hole finished", Object.FindObjectOfType<Popup_InGameNotify>().contentLabel.text );
		Engine.RunFor( 13f );
		Assert.Null( Object.FindObjectOfType<Popup_InGameNotify>() );
	}

	[Fact]
	public void BackKeyClosesTheTopPopupFirst()
	{
		PopupManager.ViewPopup2( "quit?", Ok, No );
		// Opened last, Popup1 is on top, so the first escape confirms it and the second cancels
		// Popup2.
		PopupManager.ViewPopup1( "error", Ok );
		Engine.Step();
		Assert.True( PopupManager.IsPopupActive() );

		PopupManager.PopupEscape();
		Engine.Step();
		Assert.Equal( 1, m_confirmed );
		Assert.True( PopupManager.IsPopupActive() );
		PopupManager.PopupEscape();
		Engine.Step();
		Assert.Equal( 1, m_cancelled );
		Assert.False( PopupManager.IsPopupActive() );
	}

	[Fact]
	public void ForcedLoginPopupBlocksOthersUntilConfirmed()
	{
		// The last argument makes it the forced login popup. While it shows, other popups are
		// dropped, not queued: "dropped" never appears.
		PopupManager.ViewPopup1( "to login", Ok, PopupColorType.Blue, true );
		PopupManager.ViewPopup1( "dropped" );
		Engine.Step();
		Assert.Single( Object.FindObjectsOfType<Popup1>() );
		Assert.True( PopupManager.IsForceLoginMove() );

		Object.FindObjectOfType<Popup1>().OnButton_Confirm();
		PopupManager.ViewPopup1( "shown" );
		Engine.Step();
		Assert.Equal( 1, m_confirmed );
		Assert.Equal( "shown", Object.FindObjectOfType<Popup1>().contentLabel.text );
	}
}
