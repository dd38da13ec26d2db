using UnityEngine;

/// <summary>
/// The server's clock and the game's timers: when the friend list was last refreshed.
/// </summary>
public class Time_Handler : SingletonMonoBehaviour<Time_Handler>
{
	/// <summary>The server's time less the device's, as the server last told it.</summary>
	public static System.TimeSpan serverTimeOffset = System.TimeSpan.Zero;

	public static System.DateTime ServerTime
	{
		get { return System.DateTime.Now + serverTimeOffset; }
		set { serverTimeOffset = value - System.DateTime.Now; }
	}

	/// <summary>Set when the friend list is to be fetched before a scene loads.</summary>
	public bool m_is_new_frnd = false;

	public float m_frndListTime = 0f;

	public override void Init()
	{
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>Starts the friend list timer over.</summary>
	public void Init_FrndListtime()
	{
		m_frndListTime = Time.time;
		m_is_new_frnd = false;
	}
}
