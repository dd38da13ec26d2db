using System.Collections.Generic;
using Shared;
using UnityEngine;

/// <summary>
/// The hole-by-hole scoreboard shown between holes.
/// </summary>
public class Panel_Scoreboard : MonoBehaviour
{
	/// <summary>Goes on past the scoreboard.</summary>
	public void OnClick_Next()
	{
		gameObject.SetActive(false);
	}

	public UILabel label_Title;
	/// <summary>A row for each player: nickname, strokes hole by hole, total strokes and points.</summary>
	public UILabel[] label_Rows = new UILabel[0];

	/// <summary>Shows a finished match: its course and each player's strokes on each of its holes.</summary>
	public void SetData(int themeCode, List<int> mapIDs, List<Global_BattleHoleRecord> records, List<Global_BattleStatistics> statistics)
	{
		label_Title.text = string.Format("{0} - {1}", NSUtils.GetThemeSpriteName((eFieldTheme)themeCode, false), string.Format(Localization.Get("SCOREBOARD_TITLE_HOLE"), mapIDs.Count));
		for (int i = 0; i < label_Rows.Length; i++)
		{
			label_Rows[i].gameObject.SetActive(i < statistics.Count);
			if (i >= statistics.Count)
				continue;
			Global_BattleStatistics player = statistics[i];
			System.Text.StringBuilder sb = new System.Text.StringBuilder(player.nickName);
			for (int hole = 0; hole < mapIDs.Count; hole++)
			{
				Global_BattleHoleRecord record = records.Find(r => r.nickName == player.nickName && r.holeIndex == hole);
				sb.Append('\t').Append(record != null ? record.shotCnt.ToString() : "-");
			}
			sb.AppendFormat("\t{0}S\t{1}P", player.totalShotCnt, player.totalScore);
			label_Rows[i].text = sb.ToString();
		}
		gameObject.SetActive(true);
	}
}
