/*
 * Fills the status box with hole name, par or stage step, and current shot text, choosing wording
 * by game mode.
 */
using UnityEngine;

public class StatusBox : MonoBehaviour 
{
	public UILabel Label_MapName;
	public UILabel Label_MapPar;
	public UILabel Label_CurrentShot;

	public void Init()
	{
//		맵 이름 갱신
		if(GameManager.course_info != null)
		{
			// PvP uses the provider's hole order, stage mode leaves the name blank, and other
			// modes use GameManager.hole_number.
			if(CommonDataCenter.GameMode == Shared.eGameMode.PvpModeGame)
			{
				Label_MapName.text = CommonDataCenter.Provider.CurrentHoleOrder + "홀";
			}
			else if(CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame)
			{
				Label_MapName.text = string.Empty;
			}
			else
			{
				Label_MapName.text = GameManager.hole_number + "홀";
			}

			// In stage mode this label shows the current stage step instead of par.
			if(CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame)
			{
				Label_MapPar.text = CommonDataCenter.m_StageModeData.current_hole_idx + "단계";
			}
			else
			{
				Label_MapPar.text = "파" + GameManager.course_info.GetHoleInfo(GameManager.hole_index).Par;
			}
		}

		// Stage mode shows par here; otherwise shot 1 reads as the tee shot and later shots as the
		// shot count.
		if(CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame)
		{
			Label_CurrentShot.text = "파" + GameManager.course_info.GetHoleInfo(GameManager.hole_index).Par;
		}
		else if(GameManager.shot_number == 1)
		{
			Label_CurrentShot.text = "티샷";
		}
		else
		{
			Label_CurrentShot.text = "" + GameManager.shot_number + "타";
		}
	}
}
