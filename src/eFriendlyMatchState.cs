/// <summary>
/// Who is in the friendly match room.
/// </summary>
public enum eFriendlyMatchState
{
	None = 0,
	WithFriends,
	WithChallengers,
}
