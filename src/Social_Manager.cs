using UnityEngine;

/// <summary>
/// The device's social and network services.
/// </summary>
public class Social_Manager : SingletonComponent<Social_Manager>
{
	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad( this );
	}

	public NetworkReachability GetNetworkReachability()
	{
		return Application.internetReachability;
	}
}
