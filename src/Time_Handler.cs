using UnityEngine;

/// <summary>
/// The server's clock and the game's timers: when the friend list was last refreshed.
/// </summary>
public class Time_Handler : SingletonMonoBehaviour<Time_Handler>
{
	/// <summary>The friend list is fetched again this long after the last fetch.</summary>
	public const float FRIEND_LIST_PERIOD = 300f;
	float m_frndListDue;

	/// <summary>Set when the friend list is to be fetched before a scene loads: once the player is signed in, and again FRIEND_LIST_PERIOD after each fetch.</summary>
	public bool m_is_new_frnd
	{
		get { return PacketManager.Instance.accessToken != 0 && Time.realtimeSinceStartup >= m_frndListDue; }
		set { m_frndListDue = value ? 0f : Time.realtimeSinceStartup + FRIEND_LIST_PERIOD; }
	}

	/// <summary>A shot is sent and its reply awaited; the reply came well.</summary>
	public bool m_isSendDoShot = false;
	public bool m_isDoShotResponseSucceed = false;

	/// <summary>The server's time less the device's, as the server last told it.</summary>
	public static System.TimeSpan serverTimeOffset = System.TimeSpan.Zero;

	public static System.DateTime ServerTime
	{
		get { return System.DateTime.Now + serverTimeOffset; }
		set { serverTimeOffset = value - System.DateTime.Now; }
	}

	public override void Init()
	{
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>Starts the friend list timer over.</summary>
	public void Init_FrndListtime()
	{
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

	/// <summary>The tee pegs refill one at a time, every TEEPEG_CHARGE_SECONDS of server time, up to TEEPEG_MAX.</summary>
	public const int TEEPEG_MAX = 20;
	public const float TEEPEG_CHARGE_SECONDS = 600f;
	/// <summary>When the tee peg being refilled started to charge; MinValue while they are full.</summary>
	public System.DateTime m_teepegChargeStart = System.DateTime.MinValue;

	public int get_Teepeg_Max()
	{
		return TEEPEG_MAX;
	}

	/// <summary>Seconds until the next tee peg comes; 0 while they are full.</summary>
	public float get_Teepeg_Remaintime()
	{
		if ( m_teepegChargeStart == System.DateTime.MinValue )
			return 0f;
		return Mathf.Max( 0f, TEEPEG_CHARGE_SECONDS - (float)( ServerTime - m_teepegChargeStart ).TotalSeconds );
	}

	void Update()
	{
		if ( CommonDataCenter.GetTEEPEG() >= TEEPEG_MAX )
		{
			m_teepegChargeStart = System.DateTime.MinValue;
			return;
		}
		if ( m_teepegChargeStart == System.DateTime.MinValue )
			m_teepegChargeStart = ServerTime;
		if ( get_Teepeg_Remaintime() <= 0f )
		{
			m_teepegChargeStart = m_teepegChargeStart.AddSeconds( TEEPEG_CHARGE_SECONDS );
			CommonDataCenter.SetTEEPEG( CommonDataCenter.GetTEEPEG() + 1 );
			CommonTopMenuGlobal.UpdateTopMenu();
		}
	}
}
