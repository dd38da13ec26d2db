using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The wind of a game and the events (skills) active in it.
	/// </summary>
	public class GameEnvironment
	{
		public eWindDir wind_dir;
		public float wind_speed;
		public List<int> events = new List<int>();
	}
}
