using UnityEngine;

/// <summary>
/// The friendly match room of the PVP lobby.
/// </summary>
public class PVP_FriendlyMatch : MonoBehaviour
{
	public static PVP_FriendlyMatch instance = null;

	public eFriendlyMatchState m_MatchState = eFriendlyMatchState.None;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public eFriendlyMatchState GetMatchState()
	{
		return m_MatchState;
	}
}
