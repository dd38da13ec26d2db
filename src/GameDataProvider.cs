using System.Collections.Generic;
using Shared;

/// <summary>
/// The course of the game in play, from the stage step being played: its holes, the one being played
/// and how many are done.
/// </summary>
public class GameDataProvider
{
	public int FinishHoleCount;

	StageStepInfo Step { get { return Global_StageTable.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.game_idx); } }

	public int TotalHoleCount { get { return Step.baseInfo.map.Count; } }
	public int CurrentHoleOrder { get { return CommonDataCenter.m_GlobalStageModeData.maplist_idx + 1; } }

	/// <summary>The maps of the holes from 'start', 'count' of them (-1: to the last).</summary>
	public List<int> GetMapIndices(int start, int count)
	{
		List<int> maps = Step.baseInfo.map;
		return maps.GetRange(start, count < 0 ? maps.Count - start : count);
	}

	public int CurrentMapID()
	{
		return Step.baseInfo.map[CommonDataCenter.m_GlobalStageModeData.maplist_idx];
	}

	public GlobalMapInfo CurrentMapInfo()
	{
		return Global_MapTable.GetGlobalMapInfo(Step.baseInfo.map[CommonDataCenter.m_GlobalStageModeData.maplist_idx]);
	}

	public long CurrentGameID()
	{
		return CommonDataCenter.m_GlobalStageModeData.game_idx;
	}

	/// <summary>The theme of the step being played (its game index's theme part).</summary>
	public int GetThemeCode()
	{
		return GlobalStageModeData.transfer_gameidx(CommonDataCenter.m_GlobalStageModeData.game_idx, GlobalStageModeData.StageGameDigit.THEME);
	}
}
