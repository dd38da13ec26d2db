using UnityEngine;

/// <summary>
/// A mission's row in the mission popup: its stars, text and reward, its state (essential or challenge,
/// just completed) and its clear box.
/// </summary>
public class Slot_SimpleMission : MonoBehaviour
{
	public UILabel label_Desc;
	public UILabel label_Reward;
	public UISprite sprite_Star;
	public UISprite sprite_State;
	public UISprite sprite_ClearBox;
	public eMissionSlotState state = eMissionSlotState.EMPTY;

	public void SetMissionSlot(int level, string desc, int itemIndex, int itemQty)
	{
		gameObject.SetActive(true);
		label_Desc.text = Localization.Get(desc);
		label_Reward.text = itemQty > 0 ? string.Format("{0} x{1}", itemIndex, itemQty) : string.Empty;
		sprite_Star.spriteName = "star_" + level;
	}

	/// <summary>Shows the state; false when a completion is new (its effect plays).</summary>
	public bool SetMissionState(eMissionSlotState newState, bool isComplete)
	{
		bool wasComplete = state == eMissionSlotState.COMPLETE_EF || state == eMissionSlotState.ESSENTIAL_COMPLETE_EF;
		state = newState;
		sprite_State.spriteName = newState.ToString().ToLower();
		SetTextColor(newState);
		return !isComplete || wasComplete;
	}

	/// <summary>The mission's progress text, as MissionDataCenter reads it.</summary>
	public void SetProgress(Shared.StageMissionInfo mission)
	{
		label_Reward.text = MissionDataCenter.GetMissionProgressString(mission);
	}

	public void SetTextColor(eMissionSlotState s)
	{
		label_Desc.color = (s == eMissionSlotState.COMPLETE_EF || s == eMissionSlotState.ESSENTIAL_COMPLETE_EF) ? Color.gray : Color.white;
	}
}
