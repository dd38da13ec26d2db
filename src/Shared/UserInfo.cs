namespace Shared
{
	/// <summary>
	/// The player: nickname, experience, caddie and tournament record. The level follows from the
	/// experience through the level table below.
	/// </summary>
	public class UserInfo
	{
		/// <summary>Experience needed to reach level i+1.</summary>
		static readonly int[] s_levelExp = new int[] { 0, 100, 300, 600, 1000, 1500, 2100, 2800, 3600, 4500 };

		public string gameNick = string.Empty;
		public int exp;
		public int caddieCode;
		/// <summary>The random box reward picked in the last game; 0 for none.</summary>
		public int picked_random_box;
		public GolfTournament golfTournament = new GolfTournament();
		/// <summary>The prize money a PVP game's end gives: the tournament record's.</summary>
		public int rankPoint { get { return golfTournament.prizeMoney; } set { golfTournament.prizeMoney = value; } }

		public int GetLevel()
		{
			return GetLevelByExp(exp);
		}

		/// <summary>The grade code of the tournament prize money.</summary>
		public int GetGrade()
		{
			return BattleGradeRange.GetGradeByPrizeMoney(golfTournament.prizeMoney).gradeCode;
		}

		public static int GetLevelByExp(int exp)
		{
			int level = 1;
			for (int i = 1; i < s_levelExp.Length; ++i)
			{
				if (exp >= s_levelExp[i])
					level = i + 1;
			}
			return level;
		}

		/// <summary>Experience at which the current level started.</summary>
		public static int GetPrevLevelExpByExp(int exp)
		{
			return s_levelExp[GetLevelByExp(exp) - 1];
		}

		/// <summary>Experience at which the next level starts; the last level keeps its own start.</summary>
		public static int GetNextLevelExpByExp(int exp)
		{
			return s_levelExp[System.Math.Min(GetLevelByExp(exp), s_levelExp.Length - 1)];
		}
	}
}
