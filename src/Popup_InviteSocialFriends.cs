using UnityEngine;

/// <summary>
/// Asks where to send the game's invitation, then hands it to the share of that platform.
/// </summary>
public class Popup_InviteSocialFriends : MonoBehaviour
{
	public void ShowPopup()
	{
		gameObject.SetActive(true);
	}

	public void OnButton_Invite()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SingletonComponent<Social_Manager>.Instance.InviteFriends(Social_Manager.SocialSharePlatform.DEFAULT);
		gameObject.SetActive(false);
	}

	public void OnButton_InviteFacebook()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		SingletonComponent<Social_Manager>.Instance.InviteFriends(Social_Manager.SocialSharePlatform.FACEBOOK);
		gameObject.SetActive(false);
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
