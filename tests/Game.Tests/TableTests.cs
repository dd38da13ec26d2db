using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Shared;
using UnityEngine;
using Xunit;

public class TableTests : EngineTest
{
	string Folder( params string[] nameAndText )
	{
		string folder = Path.Combine( DataFolder, "tables-" + Guid.NewGuid().ToString( "N" ) );
		Directory.CreateDirectory( folder );
		for ( int i = 0; i < nameAndText.Length; i += 2 )
			File.WriteAllText( Path.Combine( folder, nameAndText[i] ), nameAndText[i + 1] );
		return folder;
	}

	static bool Reload( IScriptTable table, string folder )
	{
		table.SetContext( new TableFileContext( folder ) );
		return table.OnReload();
	}

	[Fact]
	public void LoaderLoadsEveryShippedTableAndReportsTheTableOfAMissingFileOrABadRow()
	{
		StringWriter log = new StringWriter();
		Debug.output = log;
		string broken = Folder();
		foreach ( string file in Directory.GetFiles( ShippedTables ) )
			File.Copy( file, Path.Combine( broken, Path.GetFileName( file ) ) );
		File.WriteAllText( Path.Combine( broken, "Global_SellItem.txt" ), "#\titemIndex\tsellGold\nDATAROW\t100002\t500\nDATAROW\tgold\t1\n" );
		File.Delete( Path.Combine( broken, "Global_BallItem.txt" ) );

		Assert.False( TableLoader.Load( broken ) );
		Assert.False( TableLoader.IsInitialized() );
		Assert.EndsWith( "(3번째 줄)", Global_SellItemTable.Instance.LastError );
		Assert.Contains( "Error: TableLoader: Shared.Global_SellItemTable failed: " + Global_SellItemTable.Instance.LastError, log.ToString() );
		Assert.Contains( "Error: TableLoader: Shared.Global_BallItemTable failed: Shared.Global_BallItemTable - GetContext().LoadFile() Failed", log.ToString() );
		Assert.DoesNotContain( "Global_BuyItemTable", log.ToString() );

		LoadTables();
		Assert.True( TableLoader.IsInitialized() );
	}

	[Fact]
	public void ShippedTablesAnswerTheItemCourseChallengeAndAttendanceLookups()
	{
		LoadTables();

		Assert.Equal( 2000, Global_BuyItemTable.GetInfoByItemIndex( 100003 ).buy_price );
		Assert.Equal( new[] { 1002, 1003, 100002, 100003, 200002 }, Global_BuyItemTable.GetBuyItemIndexesList().OrderBy( x => x ).ToArray() );
		Assert.Equal( 35, Global_BuffItemTable.GetBuffItemInfo( 400001 ).optionCD );
		Assert.False( Global_BuffItemTable.GetBuffItemInfo( 400002 ).isExposed );
		Assert.Null( Global_BuffItemTable.GetBuffItemInfo( 1 ) );
		Assert.Equal( 500, Global_SellItemTable.GetSellItemInfo( 100002 ).sellGold );
		Assert.Equal( 2, Global_BallItemTable.GetAllInfos().Count );
		Assert.Equal( 25f, Global_BaseClubItemTable.GetGlobalBaseClubItemInfo( 100002 ).landing_modify_factor );
		Assert.Equal( new List<int> { 1, 2 }, EquipItemTable.GetInfo( 300001 ).equipable_character_indexs );
		Assert.Equal( eEquipType.HEAD, EquipItemTable.GetInfo( 300001 ).equip_type );
		Assert.Equal( new List<int> { 1, 2, 3 }, Global_ClothesDrawItemTable.GetItemInfo( 600001 ).list_grade );
		Assert.Equal( 1, Global_ClothesItemEnchantPatternTable.GetInfo( 1, 2 ).inc_mental );
		Assert.Single( Global_BaseClubEnchantChangeValueTable.GetEnchantInfo( 100001, eEnchantBonusType.GB_DEC_LANDING_AREA ) );
		Assert.Equal( 2, Global_BaseClubEnchantCostTable.GetInfo( 100001 ).Count );

		GlobalMapInfo hole = Global_MapTable.GetGlobalMapInfo( 1001 );
		Assert.Equal( "map_1001", hole.modelName );
		Assert.True( hole.puttingInfo[1].is_consecutively );
		Assert.False( hole.puttingInfo[2].is_consecutively );
		Assert.Equal( 250f, hole.stepByInfo[2].startPosZ );
		Assert.Equal( 1001, Global_MapTable.GetGlobalMapInfo( 2001 ).constantIndex );
		Assert.Equal( "map_1001", Global_MapTable.GetGlobalMetaInfo( 1001 ).modelName );
		Assert.Equal( eStageMissionCode.TARGET, Global_MapTable.GetGlobalMapInfo( 2001 ).option.missionCode );
		Assert.Equal( new[] { 4, 3, 0 }, Global_MapTable.GetMapPars( new List<int> { 1001, 1002, 9999 } ) );
		Assert.Equal( 1, Global_MapTable.GetGlobalMapInfo( 1001 ).themeCode );
		Assert.Equal( 1, FlyingObjTable.GetFlyingObject( 1001, 2 ).sub_type );
		Assert.Equal( constants.COIN_SILVER, FlyingObjTable.GetObjectValue( eFlyingObject_CoinType.SILVER ) );
		Assert.Equal( 1, Global_PVPMapGroupTable.Instance.GetPVPMapGroupRandom( 1, 5 ).group_id );
		Assert.Equal( new List<int> { 1001, 1002, 1003 }, Global_PVPMapGroupTable.Instance.GetPVPMapGroupRandom( 3, 5 ).metaMapIDs );
		Assert.Equal( 9, Global_PVPMapGroupTable.Instance.GetPVPMapGroup( 6, 1 ).metaMapIDs.Count );
		Assert.Equal( 500, Global_PvpHoleOutBonusTable.Instance.GetBonusByShotValue( 5, 3 ).item_qty );

		Global_ChallengeTable challenge = Global_ChallengeTable.Instance;
		Assert.Equal( 2, challenge.GetChallengeInfo( 1000 ).levelInfos.Count );
		Assert.Null( challenge.GetChallengeInfo( 1001 ) );
		ChallengeLevelInfo level = challenge.GetChallengeLevelInfo( 1001 );
		Assert.Equal( new List<int> { 501, 502 }, level.recommendSkills );
		Assert.Equal( 2, level.bettings.Count );
		Assert.Equal( 2, challenge.GetChallengeLevelInfo( 1002 ).level );
		Assert.Equal( 15, challenge.GetRechargeCost( 1 ).costItemQty );
		Assert.Equal( 80, challenge.GetRechargeCost( 3 ).costItemQty );

		Assert.Equal( new byte[] { 1, 2, 3 }, Global_AttendanceMonthlyTable.Instance.GetAttendanceItemList( 0 ).Select( x => x.day ).ToArray() );
		Assert.Equal( 1000, Global_AttendanceMonthlyTable.Instance.GetAttedanceItem( 1, 1 ).qty );
		Assert.Empty( Global_AttendanceMonthlyTable.Instance.GetAttendanceItemList( 9 ) );
	}

	[Fact]
	public void TablesKeepTheFirstOfDuplicateRowsOrFailAndSkipTheFirstLineOrUnknownKeysAsEachDoes()
	{
		// Buy: the first line is read, and the first of two rows with one product wins.
		Assert.True( Reload( Global_BuyItemTable.Instance, Folder( "Global_BuyItem.txt",
			"DATAROW\t7\t7\t1\t1\t100\t0\t1\t0\t0\nDATAROW\t7\t7\t1\t1\t999\t0\t1\t0\t0\n" ) ) );
		Assert.Equal( 100, Global_BuyItemTable.GetBuyItemInfo( 7 ).buy_price );

		// Hole-out bonus: the first line is always a header, even a DATAROW.
		Assert.True( Reload( Global_PvpHoleOutBonusTable.Instance, Folder( "Global_PvpHoleOutBonus.txt",
			"DATAROW\t-1\t1\t100\nDATAROW\t-2\t1\t500\n" ) ) );
		Assert.Null( Global_PvpHoleOutBonusTable.Instance.GetBonusByShotValue( 4, 3 ) );
		Assert.NotNull( Global_PvpHoleOutBonusTable.Instance.GetBonusByShotValue( 4, 2 ) );

		// Challenge: a repeated recharge count fails the load at its line, as does a betting row
		// for a level that is not there.
		string challenge = "#\tID\n" + "DATAROW\t1001\tC\tr\tm\t1\tL\t\n";
		Assert.False( Reload( Global_ChallengeTable.Instance, Folder( "Global_Challenge.txt", challenge,
			"Global_ChallengeRechargeCost.txt", "#\nDATAROW\t0\t3\t2\t10\nDATAROW\t0\t3\t2\t20\n", "Global_ChallengeBetting.txt", "#\n" ) ) );
		Assert.EndsWith( "(3번째 줄)", Global_ChallengeTable.Instance.LastError );
		Assert.False( Reload( Global_ChallengeTable.Instance, Folder( "Global_Challenge.txt", challenge,
			"Global_ChallengeRechargeCost.txt", "#\n", "Global_ChallengeBetting.txt", "#\nDATAROW\t1002\t1\t1\t100\t2\n" ) ) );

		// Map: putting rows of an unknown hole are dropped; a hole naming an unknown option fails.
		string constant = "DATAROW\t1\t1\t4\tm\tmini\t0\t0\t0\t0\t0\tg\t0\t0\t1\t300\t1\t0\t0\t1\t1\n";
		string option = "DATAROW\t1\t0\t0\tNONE\t0\t0\n";
		Assert.True( Reload( Global_MapTable.Instance, Folder( "Global_MapConstantData.txt", constant, "Global_MapOptionData.txt", option,
			"Global_Map.txt", "DATAROW\t10\t1\t1\n", "Global_PuttingInfo.txt", "DATAROW\t99\t1\t1\t0\t0\ttrue\n", "Global_StepbyInfo.txt", "" ) ) );
		Assert.Null( Global_MapTable.GetGlobalMapInfo( 10 ).puttingInfo );
		Assert.False( Reload( Global_MapTable.Instance, Folder( "Global_MapConstantData.txt", constant, "Global_MapOptionData.txt", option,
			"Global_Map.txt", "#\nDATAROW\t10\t1\t2\n", "Global_PuttingInfo.txt", "", "Global_StepbyInfo.txt", "" ) ) );
		Assert.EndsWith( "(2번째 줄)", Global_MapTable.Instance.LastError );

		// Flying objects: a map keeps its rows from the first on, an invisible first row too; a device
		// that writes a decimal comma reads the table's decimal points.
		string obj = "\t1.5\t0\t0\t1\t0\t{0}\t1\t1\t1\t1\t0\t0\t0\t0\n";
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo( "de-DE" );
		bool loaded = Reload( FlyingObjTable.Instance, Folder( "FlyingObjTable.txt",
			"DATAROW\t5\t1" + string.Format( obj, 0 ) + "DATAROW\t5\t2" + string.Format( obj, 1 ) + "DATAROW\t5\t3" + string.Format( obj, 0 ) ) );
		CultureInfo.CurrentCulture = culture;
		Assert.True( loaded );
		Assert.Equal( new[] { 1, 2, 3 }, FlyingObjTable.GetObjectDic( 5 ).Keys.OrderBy( x => x ).ToArray() );
		Assert.Equal( 1.5f, FlyingObjTable.GetObjectDic( 5 )[ 1 ].x );
	}

	[Fact]
	public void PvpMissionFormulasBecomeConditionGroupsAndMalformedOnesThrow()
	{
		PVPMissionConditionGroup group = PVPMissionConditionFactory.Generate( "rank <= 3 && mode = pvp" );
		PVPMissionContext context = new PVPMissionContext();
		context.SetValue( PVPMissionOperandType.RANK, "2" );
		context.SetValue( PVPMissionOperandType.MODE, "PVP" );
		Assert.True( group.Evaludate( context ) );
		context.SetValue( PVPMissionOperandType.RANK, "4" );
		Assert.False( group.Evaludate( context ) );
		context.Clear();
		context.SetValue( PVPMissionOperandType.RANK, "1" );
		context.SetValue( PVPMissionOperandType.MODE, "pvp" );
		Assert.False( group.Evaludate( context ) );

		context.Clear();
		context.SetValue( PVPMissionOperandType.RESULT, "eagle" );
		context.SetValue( PVPMissionOperandType.DIST, "152.5" );
		Assert.True( PVPMissionConditionFactory.Generate( "RESULT>=birdie && DIST>=150" ).Evaludate( context ) );
		Assert.False( PVPMissionConditionFactory.Generate( "RESULT<=par" ).Evaludate( context ) );
		Assert.False( PVPMissionConditionFactory.Generate( "DIST>=160" ).Evaludate( context ) );

		Assert.Throws<ArgumentException>( () => PVPMissionConditionFactory.Generate( "RANK>3" ) );
		Assert.Throws<ArgumentException>( () => PVPMissionConditionFactory.Generate( "SPEED=3" ) );

		LoadTables();
		context.Clear();
		context.SetValue( PVPMissionOperandType.RANK, "3" );
		context.SetValue( PVPMissionOperandType.MODE, "PVP" );
		Assert.True( Global_PVPMissionTable.GetConditionGroup( 1 ).Evaludate( context ) );
		Assert.False( Reload( Global_PVPMissionTable.Instance, Folder( "Global_PVPMission.txt", "DATAROW\t1\t9\tc\t\t1\t1\t1\t1\t1\n" ) ) );
	}

	[Fact]
	public void AchievementRowsComeFromMissionsAndTakeProgressOnlyOfTheirIdAndType()
	{
		Global_GameMission mission = new Global_GameMission { mission_key = 7, mission_name = "Win", mission_desc = "Win 3", goal_count = 3, icon_name = "icon", item_index = 1, give_qty = 100 };
		AchievementInfo weekly = AchievementInfo.MakeFromGameMission( mission, false );
		Assert.Equal( eMissionType.WEEKLY, weekly.type );
		Assert.Equal( new object[] { 7, "Win", "Win 3", 3, "icon", 1, 100 },
			new object[] { weekly.id, weekly.title, weekly.description, weekly.goalCount, weekly.iconName, weekly.rewardItemIndex, weekly.rewardItemQty } );
		Assert.Equal( eMissionType.DAILY, AchievementInfo.MakeFromGameMission( mission, true ).type );

		Assert.False( weekly.OverrideFromDailyData( new MissionDailyUserData { seqMissionID = 8, progressCount = 2 } ) );
		Assert.False( weekly.OverrideFromProgressData( new MissionProgressUserData { seqMissionID = 7, progressCount = 2 } ) );
		Assert.Equal( 0, weekly.progressCount );
		Assert.True( weekly.OverrideFromDailyData( new MissionDailyUserData { seqMissionID = 7, progressCount = 3, isCleared = 1 } ) );
		Assert.Equal( new object[] { 3, true, false }, new object[] { weekly.progressCount, weekly.isCleared, weekly.isRewarded } );

		AchievementInfo progress = AchievementInfo.MakeFromProgressMission( new ProgressMissionBase { seq = 7, name = "Lv", goalCount = 5, rewardItemIdx = 2, rewardItemQty = 10, dispPriority = 4 } );
		Assert.Equal( new object[] { eMissionType.PROGRESS, 7, "Lv", 5, 2, 10, 4 },
			new object[] { progress.type, progress.id, progress.title, progress.goalCount, progress.rewardItemIndex, progress.rewardItemQty, progress.dispPriority } );
		Assert.False( progress.OverrideFromDailyData( new MissionDailyUserData { seqMissionID = 7, progressCount = 1 } ) );
		Assert.True( progress.OverrideFromProgressData( new MissionProgressUserData { seqMissionID = 7, progressCount = 5, isCleared = 1, isRewarded = 1 } ) );
		Assert.True( progress.isRewarded );
	}
}
