using System.Collections.Generic;
using UnityEngine;
using Shared;

/// <summary>
/// The missions on the stage result screen: each mission's row shows whether it was cleared, one after
/// another, then the screen goes on (stars, experience, buttons).
/// </summary>
public class StageReesult_MissionInfo : MonoBehaviour
{
	public const float ROW_TIME = 0.5f;
	public Slot_SimpleMission[] MissionSlot;
	public InGameUI_StageResult stageResult;

	readonly List<bool> m_cleared = new List<bool>();
	int m_next = -1;
	float m_time;

	/// <summary>Fills the rows from the step's missions and their progress; the stars are the cleared missions' levels.</summary>
	public StageResultState InitMissionInfo(int gameID, StageMissionProgressList progress)
	{
		StageResultState state = new StageResultState();
		m_cleared.Clear();
		StageStepInfo step = Global_StageTable.Instance.GetStepInfo(gameID);
		List<StageMissionInfo> missions = step != null ? step.mission : new List<StageMissionInfo>();
		state.isClear = true;
		for (int i = 0; i < MissionSlot.Length; ++i)
		{
			if (i >= missions.Count)
			{
				MissionSlot[i].gameObject.SetActive(false);
				continue;
			}
			StageMissionInfo info = missions[i];
			StageMissionUnitProgress unit = progress.missions.Find(x => x.id == info.index);
			bool clear = unit != null && unit.isClear;
			MissionSlot[i].SetMissionSlot(info.level, info.desc, info.itemIndex, info.itemQty);
			MissionSlot[i].SetMissionState(info.is_Essential ? eMissionSlotState.ESSENTIAL : eMissionSlotState.CHALLENGE, false);
			MissionSlot[i].sprite_ClearBox.gameObject.SetActive(false);
			m_cleared.Add(clear);
			if (clear)
				state.starTotalCount += info.level;
			else if (info.is_Essential)
				state.isClear = false;
		}
		m_next = -1;
		return state;
	}

	/// <summary>Starts showing the rows' results.</summary>
	public void NextProduction()
	{
		m_next = 0;
		m_time = 0f;
	}

	void Update()
	{
		if (m_next < 0)
			return;
		m_time += Time.deltaTime;
		if (m_time < ROW_TIME)
			return;
		m_time = 0f;
		if (m_next >= m_cleared.Count)
		{
			m_next = -1;
			stageResult.ChildProductionEnd();
			return;
		}
		if (m_cleared[m_next])
		{
			MissionSlot[m_next].sprite_ClearBox.gameObject.SetActive(true);
			MissionSlot[m_next].SetTextColor(eMissionSlotState.COMPLETE_EF);
			stageResult.TremorProduction();
		}
		++m_next;
	}
}
