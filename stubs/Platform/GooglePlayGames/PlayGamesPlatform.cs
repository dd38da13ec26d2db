// Stand-in for the Google Play Games SDK: the namespaces that golfg/GPGSIDs.cs imports; the calls come with the lobby.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
	}
}
