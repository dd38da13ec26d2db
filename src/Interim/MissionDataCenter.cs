// Interim, issue 12: only what the step panel calls of src/MissionDataCenter.cs, which the build leaves out yet. Delete this file when MissionDataCenter.cs comes in.
using UnityEngine;

public class MissionDataCenter : MonoBehaviour
{
	public static System.DateTime LoadingStartTime;

	public static void SetLoadingStartTime(System.DateTime start_time)
	{
		LoadingStartTime = start_time;
	}
}
