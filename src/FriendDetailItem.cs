using UnityEngine;

/// <summary>
/// One friend's row: nickname, level, grade and last login. On the friends list tab its delete
/// button asks to confirm, then the tab deletes the friend.
/// </summary>
public class FriendDetailItem : MonoBehaviour
{
	public UILabel Label_Nickname;
	public UILabel Label_Level;
	public UILabel Label_Grade;
	public UILabel Label_LastLogin;

	Shared.FriendInfoAccepted friendInfo;

	public void SetInfo(Shared.FriendInfoAccepted info)
	{
		friendInfo = info;

		Label_Nickname.text = info.nickName;
		Label_Level.text = string.Format(Localization.Get("MAIN_DESC_LEVEL"), info.gameLevel);
		// The rank holds the grade in the tens and its level in the ones, as the grade-up notice writes it: 13 is "Rookie 3".
		int gradeLevel = info.rankGrade % 10;
		Label_Grade.text = string.Format("{0} {1}", NSUtils.ToStringGradeCD(info.rankGrade - gradeLevel), gradeLevel);
		Label_LastLogin.text = info.lastLoginTime.ToString("yyyy-MM-dd HH:mm");
	}

	public void OnButton_Delete()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		Shared.FriendInfoAccepted info = friendInfo;
		Popup_FriendsInfo_FriendsList friendsList = GetComponentInParent<Popup_FriendsInfo_FriendsList>();
		PopupManager.ViewPopup2(string.Format(Localization.Get("POPUP_DESC_FRIEND_DELETE"), info.nickName), () => friendsList.SocialDeleteFriend(info), null, PopupColorType.Yellow);
	}
}
