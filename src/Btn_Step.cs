using UnityEngine;
using Shared;

/// <summary>
/// A step button of the step panel: shows the step's number and state, plays its one-shot
/// effect, and when selected shows the step in the panel.
/// </summary>
public class Btn_Step : MonoBehaviour
{
	public UILabel Text_StepNum;
	public GameObject Obj_Complete;
	public GameObject Obj_Lock;
	public GameObject Obj_Now;
	public GameObject Obj_Select;
	public GameObject EF_Complete;
	public GameObject EF_LockOpen;

	Panel_SelectStep m_parent;
	StageStepInfo m_step_info;
	eBtnStepState m_state;

	public void SetStepButton(Panel_SelectStep parent, StageStepInfo step_info, eBtnStepState state, eBtnStepState_EF effect, bool isNow)
	{
		m_parent = parent;
		m_step_info = step_info;
		m_state = state;

		Text_StepNum.text = ((step_info.index / 10) % 100).ToString();
		Obj_Complete.SetActive(state == eBtnStepState.COMPLETE);
		Obj_Lock.SetActive(state == eBtnStepState.LOCK);
		Obj_Now.SetActive(isNow);

		// Switched off first, so an effect already on plays again.
		EF_Complete.SetActive(false);
		EF_LockOpen.SetActive(false);
		EF_Complete.SetActive(effect == eBtnStepState_EF.COMPLETE);
		EF_LockOpen.SetActive(effect == eBtnStepState_EF.LOCKOPEN);
	}

	public void SelectButton()
	{
		Obj_Select.SetActive(true);
		m_parent.SetStepInfo(m_step_info, m_state == eBtnStepState.LOCK);
	}

	public void DeselectButton()
	{
		Obj_Select.SetActive(false);
	}
}
