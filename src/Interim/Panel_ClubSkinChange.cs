// Interim, issue 10: only what the stage map calls of src/Panel_ClubSkinChange.cs, which the build leaves out yet. Delete this file when Panel_ClubSkinChange.cs comes in.
using System;
using UnityEngine;

public class Panel_ClubSkinChange : MonoBehaviour
{
	public Action<int> Action_OnChangedClubSkin = null;
	public int targetSkinIndex;

	public void ShowPopup(int targetIndex)
	{
		targetSkinIndex = targetIndex;
		gameObject.SetActive(true);
	}
}
