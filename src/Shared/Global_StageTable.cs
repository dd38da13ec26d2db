using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// The stage mode's themes, licences, steps and missions, read in that order: each row joins
	/// the parent its index names (a licence 12000 belongs to theme 10000, a step 12010 to licence
	/// 12000; a mission names its step).
	/// </summary>
	public class Global_StageTable : ThreadSafeSingleton<Global_StageTable>, IScriptTable
	{
		/// <summary>
		/// Set false at the start of each reload and true only after every file has parsed.
		/// </summary>
		protected bool initialized = false;
		protected IScriptContext scriptContext = null;
		readonly string[] sourceName = new string[] { "Global_StageTheme.txt", "Global_StageLicence.txt", "Global_StageStep.txt", "Global_StageMission.txt" };

		public string LastError { get; set; }
		public string ClassName { get { return GetType().ToString(); } }
		public string[] SourceName { get { return sourceName; } }

		public bool IsInitialized() { return initialized; }
		public IScriptContext GetContext() { return scriptContext; }
		public void SetContext(IScriptContext context) { scriptContext = context; }

		private Dictionary<int, StageThemeInfo> m_themeDic = new Dictionary<int, StageThemeInfo>();
		/// <summary>
		/// The reload builds into this and swaps it into m_themeDic only on success. A failed
		/// reload leaves the previous themes readable.
		/// </summary>
		private Dictionary<int, StageThemeInfo> m_themeDicMock = new Dictionary<int, StageThemeInfo>();

		public void ApplyTable()
		{
			lock (m_themeDic)
			{
				m_themeDic = m_themeDicMock;
			}
		}

		public bool OnReload()
		{
			// Stays false after a failed load or parse, even though the old themes are still
			// served.
			initialized = false;
			m_themeDicMock = new Dictionary<int, StageThemeInfo>();

			string[] filelist = null;
			// filelist is read by position in sourceName order. The file number picks the row
			// layout below: themes, then licences, steps and missions.
			if (!GetContext().LoadFile(sourceName, out filelist))
			{
				LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
				GetContext().WriteLog(LastError);
				return false;
			}

			// These flat maps exist only so that later files can find a parent. They are dropped
			// once the reload ends.
			Dictionary<int, StageLicenceInfo> licences = new Dictionary<int, StageLicenceInfo>();
			Dictionary<int, StageStepInfo> steps = new Dictionary<int, StageStepInfo>();
			// i is declared outside the try so the catch can report it. It counts only the
			// non-empty lines of the file being read.
			int i = 0;
			try
			{
				// Both line endings are accepted. RemoveEmptyEntries drops blank lines before they
				// are counted.
				string[] separator = new string[] { "\r\n", "\n" };
				for (int file = 0; file < filelist.Length; file++)
				{
					string[] lines = filelist[file].Split(separator, StringSplitOptions.RemoveEmptyEntries);
					for (i = 0; i < lines.Length; i++)
					{
						string[] split = lines[i].Split('\t');
						// Only DATAROW lines carry data. Every other line is skipped.
						if (split[0] != "DATAROW") continue;

						int idx = 1;
						if (file == 0)
						{
							StageThemeInfo theme = new StageThemeInfo();
							theme.index = int.Parse(split[idx++]);
							theme.name_key = split[idx++];
							theme.themeIcon = split[idx++];
							theme.themeIcon_lock = split[idx++];
							theme.backgroundImg = split[idx++];
							theme.img = split[idx++];
							theme.posX = int.Parse(split[idx++]);
							theme.posY = int.Parse(split[idx++]);
							m_themeDicMock.Add(theme.index, theme);
						}
						else if (file == 1)
						{
							StageLicenceInfo licence = new StageLicenceInfo();
							licence.index = int.Parse(split[idx++]);
							licence.isStage = byte.Parse(split[idx++]);
							licence.license_img = split[idx++];
							licence.pos_x = int.Parse(split[idx++]);
							licence.pos_y = int.Parse(split[idx++]);
							licence.difficulty = byte.Parse(split[idx++]);
							licence.diff_x = float.Parse(split[idx++], System.Globalization.CultureInfo.InvariantCulture);
							licence.diff_y = float.Parse(split[idx++], System.Globalization.CultureInfo.InvariantCulture);
							licence.show_type = byte.Parse(split[idx++]);
							licence.infiniteMissionIndex = int.Parse(split[idx++]);
							// The rest of the row is condition and value pairs.
							while (idx + 1 < split.Length && split[idx] != string.Empty)
							{
								// Pairs are read while both a condition cell and its value cell
								// exist and the condition is not empty. An odd trailing cell is
								// left unread.
								StageAdmissionCondition cond = new StageAdmissionCondition();
								// Enum.Parse throws on an unknown condition name, and the whole
								// reload fails.
								cond.condition = (eStageCondition)Enum.Parse(typeof(eStageCondition), split[idx++]);
								cond.conditionValue1 = int.Parse(split[idx++]);
								licence.condition.Add(cond);
							}
							// The licence index names its theme; for example, 12000 goes to 10000.
							// The theme must come from the theme file, or the indexer throws and
							// the reload fails.
							m_themeDicMock[GlobalStageModeData.transfer_gameidx(licence.index, GlobalStageModeData.StageGameDigit.THEME)].licence.Add(licence.index, licence);
							// Add throws on a repeated licence index.
							licences.Add(licence.index, licence);
						}
						else if (file == 2)
						{
							StageStepInfo step = new StageStepInfo();
							step.index = int.Parse(split[idx++]);
							step.desc = split[idx++];
							step.playToken = int.Parse(split[idx++]);
							// The map cell is a comma list; for example, "101,102" gives two maps.
							// An empty cell makes int.Parse throw.
							foreach (string map in split[idx++].Split(','))
							{
								step.baseInfo.map.Add(int.Parse(map));
							}
							// The step's licence must appear in the licence file, or the lookup
							// throws.
							licences[GlobalStageModeData.transfer_gameidx(step.index, GlobalStageModeData.StageGameDigit.LICENSE)].step.Add(step.index, step);
							steps.Add(step.index, step);
						}
						else
						{
							StageMissionInfo mission = new StageMissionInfo();
							mission.index = int.Parse(split[idx++]);
							int stepIndex = int.Parse(split[idx++]);
							mission.level = int.Parse(split[idx++]);
							mission.desc = split[idx++];
							// Missions are appended in file order. A repeated mission index is not
							// rejected. An unknown step index throws.
							steps[stepIndex].mission.Add(mission);
						}
					}
				}
			}
			catch (Exception e)
			{
				// Reports a 1-based line number within the file that failed.
				LastError = string.Format("{0} ({1}번째 줄)", e.Message, i + 1);
				return false;
			}

			// initialized is set before ApplyTable, so the swap happens only after a full parse.
			initialized = true;
			ApplyTable();
			return initialized;
		}

		public Dictionary<int, StageThemeInfo> GetWholeInfo()
		{
			return m_themeDic;
		}

		/// <summary>
		/// Null for an unknown theme.
		/// </summary>
		public StageThemeInfo GetThemeInfo(int themeIndex)
		{
			StageThemeInfo info = null;
			m_themeDic.TryGetValue(themeIndex, out info);
			return info;
		}

		public StageLicenceInfo GetLicenceInfo(int licenceIndex)
		{
			// Null when either the theme or the licence is unknown.
			StageThemeInfo theme = GetThemeInfo(GlobalStageModeData.transfer_gameidx(licenceIndex, GlobalStageModeData.StageGameDigit.THEME));
			StageLicenceInfo info = null;
			if (theme != null)
				theme.licence.TryGetValue(licenceIndex, out info);
			return info;
		}

		public StageStepInfo GetStepInfo(int stepIndex)
		{
			// Goes through the licence to the theme. Null if any link is missing.
			StageLicenceInfo licence = GetLicenceInfo(GlobalStageModeData.transfer_gameidx(stepIndex, GlobalStageModeData.StageGameDigit.LICENSE));
			StageStepInfo info = null;
			if (licence != null)
				licence.step.TryGetValue(stepIndex, out info);
			return info;
		}
	}
}
