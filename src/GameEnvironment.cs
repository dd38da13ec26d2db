using System.Collections.Generic;

/// <summary>
/// The conditions of the game: the wind, and the skills the course imposes (its events).
/// </summary>
public class GameEnvironment
{
	public byte wind_dir;
	public float wind_speed;
	public List<int> events = new List<int>();
}
