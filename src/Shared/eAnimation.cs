namespace Shared
{
	/// <summary>
	/// The character's animation clips, by name.
	/// </summary>
	public enum eAnimation
	{
		/// <summary>
		/// The values are implicit from 0, so inserting a clip renumbers every clip after it.
		/// </summary>
		SHOT_ENTER_1,
		SHOT_ENTER_2,
		SHOT_ENTER_3,
		SHOT_IDLE_DRIVE_1,
		SHOT_IDLE_DRIVE_2,
		SHOT_IDLE_PUTTING_1,
		SHOT_DRIVE,
		SHOT_DRIVE_2,
		SHOT_APPROACH,
		SHOT_APPROACH_2,
		SHOT_PUTTING_1,
		SHOT_PUTTING_2,
		SHOT_PUTTING_3,
		SHOT_HOLE_IN,
		SHOT_HOLE_IN_BAD,
		SHOT_MISS_1,
		SHOT_MISS_2,
		SHOT_MISS_3,
		SHOT_GOOD,
		SHOT_BAD,
		LOBBY_IDLE_1,
		LOBBY_IDLE_2,
		LOBBY_IDLE_3,
		LOBBY_IDLE_4,
	}
}
