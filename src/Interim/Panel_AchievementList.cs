// Interim, issue 9: only what the stage map calls of src/Panel_AchievementList.cs, which the build leaves out yet. Delete this file when Panel_AchievementList.cs comes in.
using UnityEngine;

public class Panel_AchievementList : MonoBehaviour
{
	public int focusMissionIndex = -1;

	public void ShowPopup(int missionIdx = -1)
	{
		focusMissionIndex = missionIdx;
		gameObject.SetActive(true);
	}
}
