using UnityEngine;
using Shared;

/// <summary>
/// The missions of the selected step on the step panel, cleared or not; a mission seen cleared
/// for the first time plays its effect and sound once (kept under "MissionEF_" and its id).
/// </summary>
public class SelectStep_Mission : MonoBehaviour
{
	public MissionSlot[] MissionSlot;

	public void SetMissionGroup(StageStepInfo step_info)
	{
		Global_StageStep step_clear = CommonDataCenter.m_GlobalStageModeData.get_step_info(step_info.index);
		bool isPlayMissionSound = false;

		for (int i = 0; i < MissionSlot.Length; i++)
		{
			if (i >= step_info.mission.Count)
			{
				MissionSlot[i].SetMissionState(eMissionSlotState.EMPTY);
				continue;
			}

			StageMissionInfo mission_info = step_info.mission[i];
			Global_StageMission mission_clear = step_clear == null ? null : step_clear.missions.Find(m => m.id == mission_info.index);
			bool isClear = mission_clear != null && mission_clear.isClear;
			bool isShowEffect = isClear && DataManager.GetData_Byte("MissionEF_" + mission_info.index, 0) == 0;
			if (isShowEffect)
			{
				if (!isPlayMissionSound)
				{
					SoundManager.PlayEffectSound(eEffectSound.MISSION_CLEAR_EF);
					isPlayMissionSound = true;
				}
				DataManager.PutData_Byte("MissionEF_" + mission_info.index, 1);
			}
			MissionSlot[i].SetMissionSlot(mission_info, isClear, isShowEffect);
		}

		DataManager.Save();
	}
}
