/*
 * Builds challenge-mode data from three tab-separated files loaded together: challenge definitions
 * with their levels, recharge costs, and betting options attached to levels. OnReload runs the
 * three parsers in a fixed order into staging dictionaries. ApplyTable publishes them together
 * only when all three succeed. Level and betting rows are grouped under a challenge key equal to
 * the row ID rounded down to a multiple of 1000. Betting rows must match a level parsed from the
 * first file, so that parser runs last. Unlike the other tables here, the dictionaries are
 * instance fields, not static.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	//도전모드 리차지 비용
	public class ChallengeRechargeCost
	{
		public int rechargeCount;                              //리차지 횟수
		public byte challegeCount;                            //리차지로 충전할 횟수
		public int costItemIndex;                               //비용 아이템
		public int costItemQty;                                //비용 개수
	}

	public class ChallengeInfo
	{
		public int index;
		public string name;
		public string mainImg;
		public string rewardImg;
		/// <summary>
		/// Level rows belonging to this challenge, in file order.
		/// </summary>
		public List<ChallengeLevelInfo> levelInfos = new List<ChallengeLevelInfo>();
	}

	public class ChallengeLevelInfo
	{
		public int index;
		public byte level;
		public string name;
		/// <summary>
		/// Filled from one comma-separated field of the level row.
		/// </summary>
		public List<int> recommendSkills = new List<int>();
		/// <summary>
		/// Filled only by the betting parser, which runs after all levels exist.
		/// </summary>
		public List<ChallengeBettingInfo> bettings = new List<ChallengeBettingInfo>();
	}

	public class ChallengeBettingInfo
	{
		public short bettingIndex;
		public int bettingItemIndex;
		public int bettingItemQty;
		public short bonusMultiple;
	}


	public class Global_ChallengeTable : ThreadSafeSingleton<Global_ChallengeTable>, IScriptTable
	{
        protected bool initialized = false;
        protected IScriptContext scriptContext = null;
        readonly string[] sourceName = new string[] { "Global_Challenge.txt", "Global_ChallengeRechargeCost.txt", "Global_ChallengeBetting.txt" };
        public string LastError { get; set; }

        public string ClassName { get { return GetType().ToString(); } }
        public string[] SourceName { get { return sourceName; } }

        public bool IsInitialized() { return initialized; }

        public IScriptContext GetContext() { return scriptContext; }
        public void SetContext(IScriptContext context) { scriptContext = context; }

        /// <summary>
        /// Live challenges keyed by the rounded group key.
        /// </summary>
        private Dictionary<int, ChallengeInfo> m_challengeInfoDic = new Dictionary<int, ChallengeInfo>();
        /// <summary>
        /// Staging challenges built during OnReload.
        /// </summary>
        private Dictionary<int, ChallengeInfo> m_challengeInfoDicMock = new Dictionary<int, ChallengeInfo>();

		/// <summary>
		/// Live recharge costs keyed by rechargeCount.
		/// </summary>
		private Dictionary<int, ChallengeRechargeCost> m_ChallengeRechargeCostDic = new Dictionary<int, ChallengeRechargeCost>();
		private Dictionary<int, ChallengeRechargeCost> m_ChallengeRechargeCostDicMock = new Dictionary<int, ChallengeRechargeCost>();

        public void ApplyTable()
        {
            // Each staging dictionary is replaced by a new instance after publishing, so the Clear
            // calls at the start of the next OnReload never empty the live tables.
            lock (m_challengeInfoDic)
            {
                m_challengeInfoDic = m_challengeInfoDicMock;
                m_challengeInfoDicMock = new Dictionary<int, ChallengeInfo>();
            }
			lock (m_ChallengeRechargeCostDic)
			{
				m_ChallengeRechargeCostDic = m_ChallengeRechargeCostDicMock;
				m_ChallengeRechargeCostDicMock = new Dictionary<int, ChallengeRechargeCost>();
			}
        }

        public bool OnReload()
        {
            initialized = false;
            // Clearing also discards any partial data left by an earlier reload that failed
            // midway.
            m_challengeInfoDicMock.Clear();
            m_ChallengeRechargeCostDicMock.Clear();

            string[] dataStrings;
            // The returned strings follow sourceName order: [0] challenges, [1] recharge costs,
            // [2] bettings.
            if (GetContext().LoadFile(sourceName, out dataStrings) == false)
            {
                LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
                GetContext().WriteLog(LastError);
                return false;
            }

			string msg = string.Empty;
			// Each step returns on its first failure, so ApplyTable runs only when all three files
			// parse.
			if (!_InitializeChallengeInfo(dataStrings[0], ref msg))
			{
				LastError = msg;
				return false;
			}

			if (!_InitializeRechargeCostInfo(dataStrings[1], ref msg))
			{
				LastError = msg;
				return false;
			}

			// Must follow the challenge parser, because bettings look up levels in the challenge
			// staging dictionary.
			if (!_InitializeBettingInfo(dataStrings[2], ref msg))
			{
				LastError = msg;
				return false;
			}
            
            initialized = true;
            ApplyTable();
            return true;
        }

		private bool _InitializeChallengeInfo(string tableRawData, ref string errorMsg)
		{
			int Index = 1;
			try
			{
				string[] lineDelimeter = { "\r\n", "\n" };
				string[] lineDatas = tableRawData.Split(lineDelimeter, System.StringSplitOptions.RemoveEmptyEntries);
				char[] tabDelimeter = {'\t'};
				char[] commaDelimeter = { ',', ' ', '\"' };
				// Starting at 1 skips the first non-empty line of the file, whatever it contains.
				for (Index = 1; Index < lineDatas.Length; ++Index)
				{
					string[] lineData = lineDatas[Index].Split(tabDelimeter);
					if( lineData[0] != "DATAROW" )
						continue;

					int column = 1;
					ChallengeInfo challengeInfo = null;
					int ID = int.Parse(lineData[column++]);
					// Integer division groups IDs: 12003 / 1000 = 12, times 1000 = 12000, so IDs
					// 12000 to 12999 share one challenge.
					int index = (ID / 1000) * 1000;
					// The first row of a group supplies the challenge name and images; the file
					// gives the reward image before the main image.
					if (!m_challengeInfoDicMock.TryGetValue(index, out challengeInfo))
					{
						challengeInfo = new ChallengeInfo();
						challengeInfo.index = index;
						challengeInfo.name = lineData[column++];
						challengeInfo.rewardImg = lineData[column++];
						challengeInfo.mainImg = lineData[column++];

						m_challengeInfoDicMock.Add(challengeInfo.index, challengeInfo);
					}
					else
					{
						// Later rows of the same group skip the three challenge columns so the
						// next read lands on the level fields.
						column += 3;
					}

					ChallengeLevelInfo levelInfo = new ChallengeLevelInfo();
					levelInfo.index = ID;
					levelInfo.level = byte.Parse(lineData[column++]);
					levelInfo.name = lineData[column++];

					// Splitting on comma, space and double quote and dropping empties turns a
					// quoted field holding 101, 102 into skills 101 and 102; an empty field yields
					// no skills.
					string[] recommendSkillStrs = lineData[column++].Split(commaDelimeter, System.StringSplitOptions.RemoveEmptyEntries);
					foreach(var str in recommendSkillStrs)
					{
						var skillIndex = int.Parse(str);
						levelInfo.recommendSkills.Add(skillIndex);
					}

					challengeInfo.levelInfos.Add(levelInfo);

				}
			}
			catch (System.Exception exception)
			{
				errorMsg = string.Format( "{0} ({1}번째 줄)", exception.Message, Index + 1);
				return false;
			}
			return true;
		}

		private bool _InitializeRechargeCostInfo(string tableRawData, ref string errorMsg)
		{
			int Index = 1;

			try
			{
				string[] lineDelimeter = { "\r\n", "\n" };
				string[] lineDatas = tableRawData.Split(lineDelimeter, System.StringSplitOptions.RemoveEmptyEntries);
				char[] tabDelimeter = {'\t'};

				for (Index = 1; Index < lineDatas.Length; ++Index)
				{
					string[] lineData = lineDatas[Index].Split(tabDelimeter);
					if( lineData[0] != "DATAROW" )
						continue;

					ChallengeRechargeCost rechargeCost = new ChallengeRechargeCost();

					int column = 1;

					rechargeCost.rechargeCount = int.Parse(lineData[column++]);
					rechargeCost.challegeCount = byte.Parse(lineData[column++]);
					rechargeCost.costItemIndex = int.Parse(lineData[column++]);
					rechargeCost.costItemQty = int.Parse(lineData[column++]);


					// Add throws on a repeated rechargeCount, which fails the whole reload.
					m_ChallengeRechargeCostDicMock.Add(rechargeCost.rechargeCount, rechargeCost);
				}
			}
			catch (System.Exception exception)
			{
				errorMsg = string.Format( "{0} ({1}번째 줄)", exception.Message, Index + 1);
				return false;
			}
			return true;
		}
	


		private bool _InitializeBettingInfo( string tableRawData, ref string errorMsg)
		{
			int Index = 1;

			try
			{
				string[] lineDelimeter = { "\r\n", "\n" };
				string[] lineDatas = tableRawData.Split(lineDelimeter, System.StringSplitOptions.RemoveEmptyEntries);
				char[] tabDelimeter = {'\t'};

				for (Index = 1; Index < lineDatas.Length; ++Index)
				{
					string[] lineData = lineDatas[Index].Split(tabDelimeter);
					if( lineData[0] != "DATAROW" )
						continue;

					ChallengeBettingInfo bettingInfo = new ChallengeBettingInfo();

					int column = 1;

					int ID = int.Parse(lineData[column++]);
					// Same rounding as the challenge rows, giving the key of the challenge this
					// betting belongs to.
					int index = (ID / 1000) * 1000;
					bettingInfo.bettingIndex = short.Parse(lineData[column++]);
					bettingInfo.bettingItemIndex = int.Parse(lineData[column++]);
					bettingInfo.bettingItemQty = int.Parse(lineData[column++]);
					bettingInfo.bonusMultiple = short.Parse(lineData[column++]);

					ChallengeInfo challengeInfo;
					// The challenge must already be in staging; otherwise the thrown exception
					// aborts the betting parse.
					if(!m_challengeInfoDicMock.TryGetValue(index, out challengeInfo))
					{
						throw new System.Exception("도전 모드 정보가 없습니다!");
					}

					ChallengeLevelInfo levelInfo = null;
					// The match uses the full row ID, not the group key, so the betting attaches
					// to the one level whose index equals that ID.
					foreach(var level in challengeInfo.levelInfos)
					{
						if( ID == level.index)
						{
							levelInfo = level;
							break;
						}
					}

					if (levelInfo == null)
					{
						throw new System.Exception("해당 도전모드에서 난이도를 찾을 수 없습니다!");	
					}

					levelInfo.bettings.Add(bettingInfo);
				}
			}
			catch (System.Exception exception)
			{
				// Line numbers reported here count within the betting file.
				errorMsg = string.Format( "{0} ({1}번째 줄)", exception.Message, Index + 1);
				return false;
			}
			return true;
		}

        public List<ChallengeInfo> GetAllChallengeInfo()
        {
            // Returns a new list of the live challenges; changing it does not alter the table.
            return m_challengeInfoDic.Values.ToList();
        }

        public ChallengeInfo GetChallengeInfo(int index)
        {
            ChallengeInfo val;
            // val stays null when the key is absent.
            m_challengeInfoDic.TryGetValue(index, out val);
            return val;
        }

		public ChallengeLevelInfo GetChallengeLevelInfo(int index)
		{
            // transfer_gameidx converts the level index into the key looked up here. The level is
            // then found by exact index among that challenge's levels, and null is returned if
            // none matches.
            int primaryGameIdx = GlobalStageModeData.transfer_gameidx(index, GlobalStageModeData.StageGameDigit.LICENSE);
			ChallengeInfo info;
			if (m_challengeInfoDic.TryGetValue(primaryGameIdx, out info))
			{
				var result = info.levelInfos.Find((x) => { return x.index == index; });
				return result;
			}

			return null;
		}

		public ChallengeRechargeCost GetRechargeCost(int number)
		{
			ChallengeRechargeCost cost;
			// Counts present in the file are returned as stored.
			if (m_ChallengeRechargeCostDic.TryGetValue(number, out cost))
			{
				return cost;
			}
			else
			{
				
				// Counts beyond the file are derived from the row with rechargeCount 0, which the
				// indexer requires to exist.
				cost = m_ChallengeRechargeCostDic[0];

				ChallengeRechargeCost extraCost = new ChallengeRechargeCost();
				extraCost.rechargeCount = number;
				extraCost.challegeCount = cost.challegeCount;
				extraCost.costItemIndex = cost.costItemIndex;
				// The quantity doubles per count: a base quantity of 5 at number 3 gives 5 × 2³ =
				// 40. The derived object is not stored, so each call builds a new one.
				extraCost.costItemQty = cost.costItemQty * (int)System.Math.Pow(2, number);
				return extraCost;
			}
		}
	}
}
