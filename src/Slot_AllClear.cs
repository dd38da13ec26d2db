using UnityEngine;
using Shared;

/// <summary>
/// The all-clear reward of a licence on the step panel: its button is on once every step of the
/// licence is cleared and the reward is not yet taken.
/// </summary>
public class Slot_AllClear : MonoBehaviour
{
	public UIButton Button;
	public GameObject Obj_Received;
	public GameObject EF_Clear;

	public void SetAllClearInfo(int licenceIndex)
	{
		StageLicenceInfo licence_info = Global_StageTable.Instance.GetLicenceInfo(licenceIndex);
		Global_StageLicence licence_clear = CommonDataCenter.m_GlobalStageModeData.get_license_info(licenceIndex);

		bool isAllClear = licence_info != null && licence_clear != null;
		if (isAllClear)
		{
			foreach (int step_index in licence_info.step.Keys)
			{
				Global_StageStep step;
				isAllClear &= licence_clear.steps.TryGetValue(step_index, out step) && step.isClear;
			}
		}

		bool isReceived = licence_clear != null && licence_clear.isReceiveAllClearReward;
		Obj_Received.SetActive(isReceived);
		SetButton(isAllClear && !isReceived);
	}

	public void SetButton(bool isEnable)
	{
		Button.isEnabled = isEnable;
	}

	public void ShowClearEffect()
	{
		EF_Clear.SetActive(false);
		EF_Clear.SetActive(true);
		Obj_Received.SetActive(true);
	}
}
