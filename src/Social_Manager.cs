using UnityEngine;

/// <summary>
/// The device's social and network services.
/// </summary>
public class Social_Manager : SingletonComponent<Social_Manager>
{
	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad( this );
	}

	public enum SocialSharePlatform { DEFAULT, FACEBOOK }

	/// <summary>Hands the game's invitation, naming the player to recommend, to the platform's share.</summary>
	public void InviteFriends( SocialSharePlatform platform )
	{
		NMShare.Share( platform.ToString(), string.Format( Localization.Get( "SOCIAL_INVITE_FRIENDS_MESSAGE" ), CommonDataCenter.m_userInfo.gameNick ) );
	}

	public NetworkReachability GetNetworkReachability()
	{
		return Application.internetReachability;
	}
}
