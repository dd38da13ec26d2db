using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendsTests : ServerTest
{
	public FriendsTests()
	{
		CommonDataCenter.m_userInfo = new Shared.UserInfo { gameNick = Server.Player.gameNick };
		// Texts given here are format strings; keys without a text come back unchanged, which the
		// assertions below rely on.
		Ui.Texts( "MAIN_FRIENDS_DESC_FB_FRIENDS", "{0} friends", "MAIN_FRIENDS_DESC_FRIENDS_LIST_COUNT", "{0} friends",
			"MAIN_DESC_LEVEL", "Lv.{0}", "SOCIAL_INVITE_FRIENDS_MESSAGE", "{0} invites you" );
	}

	[Fact]
	public void FacebookTabOffersTheLoginThenShowsTheFacebookFriendsWhoPlay()
	{
		NMFacebook.friends = new List<NMFacebookProfile> { new NMFacebookProfile { PlayerID = "fb-202", ProfileThumbnailImageURL = "http://fb/202.png" },
			new NMFacebookProfile { PlayerID = "fb-201", ProfileThumbnailImageURL = "http://fb/201.png" } };
		var tab = Ui.Build<Popup_FriendsInfo_Facebook>( "Facebook", null, false );
		// Three rows for two friends.
		Ui.Rows<FriendDetailItem>( tab.WC_FriendDetail, 3 );
		tab.gameObject.SetActive( true );
		Assert.True( tab.GameObject_LoginRequired.activeSelf );
		Assert.False( tab.GameObject_FBFriendList.activeSelf );
		// Before a Facebook login only the login prompt shows.
		Assert.Equal( "MAIN_FRIENDS_TITLE_BUTTON_FACEBOOK_LOGIN", tab.Label_FacebookLogin.text );

		tab.OnButton_LoginFacebook();
		Engine.RunUntil( () => tab.Label_Acceptance.text == "2 friends", 5f );
		Assert.True( AppManager.Instance.IsSignedFacebook );
		Assert.True( tab.GameObject_FBFriendList.activeSelf );
		Assert.Equal( new[] { "Eagle", "Birdie" }, Ui.Shown( tab.WC_FriendDetail ) );
		Assert.Equal( "POPUP_DESC_FB_LOGIN_SUCCESS", TopPopup<Popup1>().contentLabel.text );
	}

	[Fact]
	public void FriendsListSortsByLevelGradeAndLastLoginAndDeletesAfterConfirming()
	{
		var tab = Ui.Build<Popup_FriendsInfo_FriendsList>( "FriendsList", null, false );
		Ui.Rows<FriendDetailItem>( tab.WC_FriendList, 4 );
		tab.gameObject.SetActive( true );
		Engine.RunUntil( () => tab.Label_Acceptance.text == "3 friends", 5f );
		// Default order is by level; each sort button press moves on to grade, then last login.
		Assert.Equal( new[] { "Eagle", "Birdie", "Bogey" }, Ui.Shown( tab.WC_FriendList ) );
		Assert.Equal( Localization.Get( "GRADE_NAME_ROOKIE" ) + " 3", tab.WC_FriendList.GetComponentsInChildren<FriendDetailItem>()[ 0 ].Label_Grade.text );
		tab.OnButton_Sort();
		Assert.Equal( "FRIEND_TITLE_BUTTON_SORT_GRADE", tab.Label_SortType.text );
		Assert.Equal( new[] { "Birdie", "Eagle", "Bogey" }, Ui.Shown( tab.WC_FriendList ) );
		tab.OnButton_Sort();
		Assert.Equal( new[] { "Bogey", "Birdie", "Eagle" }, Ui.Shown( tab.WC_FriendList ) );

		FriendDetailItem bogey = tab.WC_FriendList.GetComponentsInChildren<FriendDetailItem>()[ 0 ];
		bogey.OnButton_Delete();
		// Cancelling keeps the friend; the frame lets the popup close before the second delete.
		TopPopup<Popup2>().OnButton_Cancel();
		Engine.Step();
		bogey.OnButton_Delete();
		TopPopup<Popup2>().OnButton_Confirm();
		Engine.RunUntil( () => tab.Label_Acceptance.text == "2 friends", 5f );
		Assert.Equal( new[] { "Birdie", "Eagle" }, Server.Player.friends.ToArray() );
		Assert.Equal( new[] { "Birdie", "Eagle" }, Ui.Shown( tab.WC_FriendList ) );
		Assert.Equal( "POPUP_DESC_FRIEND_DELETE_SUCCESS", TopPopup<Popup1>().contentLabel.text );

		// Reopened within 10 s, the tab keeps its list rather than asking again.
		Server.Player.friends.Add( "Albatross" );
		// Reopened a second later, the tab does not ask the server again, so the added friend does
		// not show.
		tab.gameObject.SetActive( false );
		tab.gameObject.SetActive( true );
		Engine.RunFor( 1f );
		Assert.Equal( "2 friends", tab.Label_Acceptance.text );
	}

	[Fact]
	public void InviteSearchesRecommendsOncePerPlayerAndDeviceAndShares()
	{
		var tab = Ui.Build<Popup_FriendsInfo_Invite>( "Invite" );
		Engine.RunUntil( () => tab.Label_FriendCount.text == "(2 / 10)", 5f );
		Assert.Equal( "(0 / 1)", tab.Label_NicknameCount.text );
		Assert.Equal( "icon_s_gold", tab.Sprite_NicknameRewardIcon.spriteName );
		Assert.Equal( "1,000", tab.Label_NicknameRewardPrice.text );

		tab.Input_Nickname.value = "Nobody";
		tab.OnButton_Search();
		// An unknown nickname gives an error and no recommend button.
		Assert.Equal( "ERR_SOCIAL_TARG_USER_NOT_FOUND", TopPopup<Popup1>().contentLabel.text );
		Assert.False( tab.Button_Suggest.gameObject.activeSelf );
		TopPopup<Popup1>().OnButton_Confirm();

		tab.Input_Nickname.value = "Albatross";
		tab.OnButton_Search();
		Engine.RunUntil( () => tab.Button_Info.gameObject.activeSelf, 5f );
		Assert.Equal( "Lv.20", tab.Label_SResultLevel.text );
		Assert.Equal( "Albatross", tab.Label_SResultNickname.text );

		tab.OnButton_SearchSuggest();
		Assert.Equal( "POPUP_DESC_FRIEND_RECOMMEND_SUCCESS", TopPopup<Popup1>().contentLabel.text );
		// One recommendation per player: the count reaches its limit of 1.
		Assert.Equal( "(1 / 1)", tab.Label_NicknameCount.text );
		Assert.Equal( "Albatross", Server.Player.recommendedNick );
		TopPopup<Popup1>().OnButton_Confirm();

		tab.OnButton_SearchSuggest();
		Assert.Equal( "ERR_SOCIAL_ALREADY_RECOMMENDED_USER", TopPopup<Popup1>().contentLabel.text );
		TopPopup<Popup1>().OnButton_Confirm();
		// With the player's record cleared, the device check still refuses.
		Server.Player.recommendedNick = string.Empty;
		tab.OnButton_SearchSuggest();
		Assert.Equal( "ERR_SOCIAL_ALREADY_RECOMMENDED_DEVICE", TopPopup<Popup1>().contentLabel.text );

		tab.OnButton_InviteFriends();
		// The invite text is the format filled with the player's nick.
		Assert.Equal( new KeyValuePair<string, string>( "DEFAULT", "Golfer invites you" ), NMShare.shared.Single() );
	}
}
