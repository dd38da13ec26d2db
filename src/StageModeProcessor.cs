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

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
