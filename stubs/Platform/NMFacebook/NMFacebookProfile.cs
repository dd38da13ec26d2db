// Stand-in for the platform SDK's NMFacebookProfile: a Facebook friend's player id and picture.
public class NMFacebookProfile
{
	public string PlayerID = string.Empty;
	public string ProfileThumbnailImageURL = string.Empty;
}
