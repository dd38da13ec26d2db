using UnityEngine;
using Shared;

/// <summary>
/// The putting guide: a line from the ball along the aim, as long as the putter's guide length.
/// </summary>
public class PuttingBallPredictor : MonoBehaviour
{
	public LineRenderer line;

	public void Activate()
	{
		gameObject.SetActive(true);
		float length = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(GameManager.selected_club.item_index).putting_guide_length;
		length += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_PUTTING_GUIDE_LENGTH);
		if (CheatWorld.is_cheat && CheatWorld.Get_Value(CheatWorld.Cheat_Type.Putting_Guide) >= 0f)
			length = CheatWorld.Get_Value(CheatWorld.Cheat_Type.Putting_Guide);
		if (line != null)
		{
			line.SetVertexCount(2);
			line.SetPosition(0, GameManager.shot_start_pos);
			Vector3 end = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, length, GameManager.current_angle);
			line.SetPosition(1, Ground.IntersectPoint(end.x, end.z));
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
