using UnityEngine;
using Shared;

/// <summary>
/// One mission of the selected step: its text, the stars it is worth and whether it is cleared,
/// with an effect the first time it is shown cleared.
/// </summary>
public class MissionSlot : MonoBehaviour
{
	public GameObject Obj_Mission;
	public UILabel Text_Desc;
	public UILabel Text_Star;
	public GameObject Obj_Clear;
	public GameObject EF_Clear;

	public void SetMissionState(eMissionSlotState state)
	{
		Obj_Mission.SetActive(state == eMissionSlotState.MISSION);
	}

	public void SetMissionSlot(StageMissionInfo mission_info, bool isClear, bool isShowEffect)
	{
		SetMissionState(eMissionSlotState.MISSION);
		Text_Desc.text = Localization.Get(mission_info.desc);
		Text_Star.text = mission_info.level.ToString();
		Obj_Clear.SetActive(isClear);
		EF_Clear.SetActive(false);
		EF_Clear.SetActive(isShowEffect);
	}
}
