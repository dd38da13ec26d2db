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

	public List<int> GetMapIndices()
	{
		if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
			return m_MapIndices;
		return Step.baseInfo.map;
	}

	public GlobalMapInfo CurrentMapInfo()
	{
		return Global_MapTable.GetGlobalMapInfo(Step.baseInfo.map[CommonDataCenter.m_GlobalStageModeData.maplist_idx]);
	}

	public long CurrentGameID()
	{
		return CommonDataCenter.m_GlobalStageModeData.game_idx;
	}

	public int GetThemeCode()
	{
		if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
			return m_ThemeCode;
		return CurrentMapInfo().themeCode;
	}

	// A PVP game's maps and theme, as its room or start notice gives them.
	List<int> m_MapIndices = new List<int>();
	int m_ThemeCode;

	public void SetMapIndices(List<int> mapIndices)
	{
		m_MapIndices = mapIndices;
	}

	public void SetThemeCode(int themeCode)
	{
		m_ThemeCode = themeCode;
	}

	public void SetThemeCodeIndex(int themeCode)
	{
		SetThemeCode(themeCode);
	}
}
