using UnityEngine;

/// <summary>
/// The in-game tutorial's driver: its step, the aim it sets and where its landing area starts. It
/// exists only in the tutorial's scene; elsewhere instance is null.
/// </summary>
public class Tutorial_Processor : MonoBehaviour
{
	public static Tutorial_Processor instance;

	public eTutorialState_Global state = eTutorialState_Global.NONE;
	public Vector3 landing_start_pos;
	public float shot_angle;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public eTutorialState_Global GetState()
	{
		return state;
	}

	public void Process_Step()
	{
		++state;
	}

	public void Process_ShotAngle(ref Shared.ShotProgress shot)
	{
		shot.shot_angle = shot_angle;
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
