using UnityEngine;

/// <summary>
/// The mission popup of a challenge: its essential mission's text.
/// </summary>
public class Panel_ChallengeMissionInfo : MonoBehaviour
{
	public UILabel label_Mission;

	public void InitPopup()
	{
		Shared.StageMissionInfo mission = MissionDataCenter.GetCurrentEssentialMission();
		if (label_Mission != null)
			label_Mission.text = mission != null ? Localization.Get(mission.desc) : string.Empty;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
