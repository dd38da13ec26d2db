using UnityEngine;

/// <summary>
/// Runs with a stage game and stays across the return to the stage map, which reads whether the
/// stage's missions were completed.
/// </summary>
public class StageModeProcessor : MonoBehaviour
{
	public static StageModeProcessor instance = null;

	public bool mission_complete = false;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>The hole being played is a putting mission's (its map's mission is one of putting).</summary>
	public static bool IsPuttingMission()
	{
		Shared.GlobalMapInfo map = CommonDataCenter.Provider.CurrentMapInfo();
		if (map == null || map.option == null)
			return false;
		Shared.eStageMissionCode code = map.option.missionCode;
		return code == Shared.eStageMissionCode.PUTTING_CONTINUE || code == Shared.eStageMissionCode.PUTTING_UPPER || code == Shared.eStageMissionCode.PUTTING_LIMIT;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
