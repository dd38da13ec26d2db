using UnityEngine;

/// <summary>
/// Keeps the game's timers: when the friend list was last refreshed.
/// </summary>
public class Time_Handler : SingletonMonoBehaviour<Time_Handler>
{
	/// <summary>Set when the friend list is to be fetched before a scene loads.</summary>
	public bool m_is_new_frnd = false;

	public float m_frndListTime = 0f;

	/// <summary>The server's time less the device's, as the server last told it.</summary>
	public static System.TimeSpan serverTimeOffset = System.TimeSpan.Zero;

	public static System.DateTime ServerTime
	{
		get { return System.DateTime.Now + serverTimeOffset; }
	}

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

	readonly System.Collections.Generic.Dictionary<string, System.Action<bool>> m_appPauseActions = new System.Collections.Generic.Dictionary<string, System.Action<bool>>();

	/// <summary>Calls the action when the app is left (true) or resumed (false); a second one under the same key replaces the first.</summary>
	public void AddAction_OnAppPause( string key, System.Action<bool> action )
	{
		m_appPauseActions[ key ] = action;
	}

	void OnApplicationPause( bool pauseStatus )
	{
		foreach ( System.Action<bool> action in new System.Collections.Generic.List<System.Action<bool>>( m_appPauseActions.Values ) )
			action( pauseStatus );
	}
}
