/// <summary>
/// Who is in the friendly match room.
/// </summary>
public enum eFriendlyMatchState
{
	Nothing = 0,
	WithFriends,
	WithChallengers,
	MatchInfo,
}
