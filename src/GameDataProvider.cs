using System.Collections.Generic;
using Shared;

/// <summary>
/// The course of the game in play: the stage step being played or, in PVP, the room's maps; its holes,
/// the one being played and how many are done.
/// </summary>
public class GameDataProvider
{
	public int FinishHoleCount;

	StageStepInfo Step { get { return Global_StageTable.Instance.GetStepInfo(CommonDataCenter.m_GlobalStageModeData.game_idx); } }

	bool IsPVP { get { return CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP; } }

	List<int> Maps { get { return IsPVP ? m_MapIndices : Step.baseInfo.map; } }

	public int TotalHoleCount { get { return Maps.Count; } }
	/// <summary>In PVP the hole after the finished ones, the last one once all are finished.</summary>
	public int CurrentHoleOrder { get { return IsPVP ? System.Math.Min(FinishHoleCount + 1, TotalHoleCount) : CommonDataCenter.m_GlobalStageModeData.maplist_idx + 1; } }

	/// <summary>The maps of the holes from 'start', 'count' of them (-1: to the last).</summary>
	public List<int> GetMapIndices(int start, int count)
	{
		List<int> maps = Maps;
		return maps.GetRange(start, count < 0 ? maps.Count - start : count);
	}

	public int CurrentMapID()
	{
		return Maps[CurrentHoleOrder - 1];
	}

	public GlobalMapInfo CurrentMapInfo()
	{
		return Global_MapTable.GetGlobalMapInfo(CurrentMapID());
	}

	public long CurrentGameID()
	{
		return CommonDataCenter.m_GlobalStageModeData.game_idx;
	}

	/// <summary>The theme of the step being played (its game index's theme part).</summary>
	public int GetThemeCode()
	{
		if (IsPVP)
			return m_ThemeCode;
		return GlobalStageModeData.transfer_gameidx(CommonDataCenter.m_GlobalStageModeData.game_idx, GlobalStageModeData.StageGameDigit.THEME);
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
