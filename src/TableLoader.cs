using System.IO;
using Shared;
using UnityEngine;

/// <summary>
/// Loads the game data tables at start: each table gets a context reading its files and reloads;
/// a table that fails is reported with its LastError. ResourceDownloadManager waits on
/// IsInitialized.
/// </summary>
public static class TableLoader
{
	static bool started = false;
	static bool initialized = false;

	static IScriptTable[] Tables()
	{
		return new IScriptTable[]
		{
			EquipItemTable.Instance,
			FlyingObjTable.Instance,
			Global_AttendanceMonthlyTable.Instance,
			Global_BallItemTable.Instance,
			Global_BaseClubEnchantChangeValueTable.Instance,
			Global_BaseClubEnchantCostTable.Instance,
			Global_BaseClubItemTable.Instance,
			Global_BuffItemTable.Instance,
			Global_BuyItemTable.Instance,
			Global_ChallengeTable.Instance,
			Global_ClothesDrawItemChanceTable.Instance,
			Global_ClothesDrawItemTable.Instance,
			Global_ClothesItemDrawChanceTable.Instance,
			Global_ClothesItemEnchantPatternTable.Instance,
			Global_GameMissionTable.Instance,
			Global_MapTable.Instance,
			Global_PVPMapGroupTable.Instance,
			Global_PVPMissionTable.Instance,
			Global_PvpHoleOutBonusTable.Instance,
			Global_SellItemTable.Instance,
			Global_ItemTable.Instance,
			Global_StageTable.Instance,
			ProgressMissionTable.Instance,
			Global_BeautyItemTable.Instance,
			Global_ClothesItemTable.Instance,
			Global_ClubSkinItemTable.Instance,
			CharacterTable.Instance,
			ShopProductTable.Instance,
			Global_SkillTable.Instance,
			Global_InGameStatVarsTable.Instance,
			Global_ClubSkinItemSkillTable.Instance,
			Global_FriendRecommendTable.Instance,
			Global_BattleFeeRewardTable.Instance,
			Global_TourModeTable.Instance,
			Global_TourMapTable.Instance,
			Global_TourRankingRewardTable.Instance,
			Global_CountryInfoTable.Instance,
			ProhibitChatWordTable.Instance,
			CharacterDefaultEquipItemTable.Instance,
			StoryScriptTable.Instance,
		};
	}

	/// <summary>
	/// The first call loads the tables shipped in the Data folder beside the program.
	/// </summary>
	public static bool IsInitialized()
	{
		if (!started)
			Load(Path.Combine(Application.dataPath, "Data"));
		return initialized;
	}

	/// <summary>
	/// Reloads every table from the given folder; true when all of them loaded.
	/// </summary>
	public static bool Load(string folder)
	{
		started = true;
		IScriptContext context = new TableFileContext(folder);
		bool allLoaded = true;
		foreach (IScriptTable table in Tables())
		{
			table.SetContext(context);
			if (!table.OnReload())
			{
				Debug.LogError(string.Format("TableLoader: {0} failed: {1}", table.ClassName, table.LastError));
				allLoaded = false;
			}
		}
		initialized = allLoaded;
		return allLoaded;
	}
}
