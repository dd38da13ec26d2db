namespace FenretoLog
{
	/// <summary>
	/// BI log: the player named who recommended the game.
	/// </summary>
	public class LOG_SOCIAL_RECOMMENDFRIEND
	{
		public string RecommendUserID;
	}
}
