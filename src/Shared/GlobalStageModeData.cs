namespace Shared
{
	/// <summary>
	/// Stage game indexes encode their parents by digit, e.g. 12345 is theme 10000, licence 12000.
	/// </summary>
	public class GlobalStageModeData
	{
		/// <summary>
		/// The digit position of each part of a game index.
		/// </summary>
		public enum StageGameDigit
		{
			STEP = 1,
			LICENSE = 3,
			THEME = 4,
		}

		/// <summary>
		/// Drops the digits below the given part, e.g. (12345, LICENSE) gives 12000.
		/// </summary>
		public static int transfer_gameidx(int gameIdx, StageGameDigit digit)
		{
			int unit = (int)System.Math.Pow(10, (int)digit);
			return gameIdx / unit * unit;
		}

		/// <summary>
		/// The number a part holds in a game index, e.g. (12345, LICENSE) gives 2.
		/// </summary>
		public static int get_gameidx_number(int gameIdx, StageGameDigit digit)
		{
			return gameIdx / (int)System.Math.Pow(10, (int)digit) % 10;
		}

		// The player's stage progress: licences won, stars, the records of the themes he has
		// entered, and the stage being played.
		public int aquired_license = 0;
		public int aquired_star = 0;
		public int game_idx = 0;
		public int maplist_idx = 0;
		public bool isVSMode = false;
		public bool isChallengeMode = false;
		public System.DateTime license_reward_time = System.DateTime.MinValue;
		public System.Collections.Generic.Dictionary<int, Global_StageTheme> themes = new System.Collections.Generic.Dictionary<int, Global_StageTheme>();

		/// <summary>
		/// Null for a theme, licence or step the player has no record of.
		/// </summary>
		public Global_StageTheme get_theme_info(int themeIdx)
		{
			Global_StageTheme theme = null;
			themes.TryGetValue(themeIdx, out theme);
			return theme;
		}

		public Global_StageLicence get_license_info(int licenceIdx)
		{
			Global_StageTheme theme = get_theme_info(transfer_gameidx(licenceIdx, StageGameDigit.THEME));
			Global_StageLicence licence = null;
			if (theme != null)
				theme.licences.TryGetValue(licenceIdx, out licence);
			return licence;
		}

		public void set_license_info(Global_StageLicence licence)
		{
			int themeIdx = transfer_gameidx(licence.index, StageGameDigit.THEME);
			if (!themes.ContainsKey(themeIdx))
				themes.Add(themeIdx, new Global_StageTheme { index = themeIdx });
			themes[themeIdx].licences[licence.index] = licence;
		}

		/// <summary>Records a cleared step with its cleared missions in its licence's record, which opens the licence's next
		/// step; the missions cleared before stay cleared.</summary>
		public void set_step_clear(Global_StageStep step)
		{
			int licenceIdx = transfer_gameidx(step.index, StageGameDigit.LICENSE);
			Global_StageLicence licence = get_license_info(licenceIdx) ?? new Global_StageLicence { index = licenceIdx };
			Global_StageStep before = get_step_info(step.index);
			if (before != null)
				step.AddMissions(before.missions);
			step.isClear = true;
			licence.steps[step.index] = step;
			licence.progress = (byte)(licence.steps.Count + 1);
			set_license_info(licence);
		}

		public Global_StageStep get_step_info(int stepIdx)
		{
			Global_StageLicence licence = get_license_info(transfer_gameidx(stepIdx, StageGameDigit.LICENSE));
			Global_StageStep step = null;
			if (licence != null)
				licence.steps.TryGetValue(stepIdx, out step);
			return step;
		}
	}
}
