using UnityEngine;

/// <summary>
/// The server's clock and the game's timers.
/// </summary>
public class Time_Handler : SingletonMonoBehaviour<Time_Handler>
{
	/// <summary>The server's time less the device's, as the server last told it.</summary>
	public static System.TimeSpan serverTimeOffset = System.TimeSpan.Zero;

	public static System.DateTime ServerTime
	{
		get { return System.DateTime.Now + serverTimeOffset; }
	}

	public override void Init()
	{
	}
}
