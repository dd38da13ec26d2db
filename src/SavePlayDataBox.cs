using System.Collections.Generic;
using UnityEngine;
using Shared;

/// <summary>
/// The developers' box (shown only while bot data is being recorded) that saves the game just played as
/// a bot's play of the step: the bot's name typed in, with the game's strokes.
/// </summary>
public class SavePlayDataBox : MonoBehaviour
{
	public UILabel label_BotName;
	int m_stepIndex;

	public void SetStepIndex(int stepIndex)
	{
		m_stepIndex = stepIndex;
	}

	/// <summary>The bot's play to save, or null while no name is typed.</summary>
	public List<RoomUserInfo> SaveBotInfoList
	{
		get
		{
			if (label_BotName == null || string.IsNullOrEmpty(label_BotName.text))
				return null;
			int strokes = 0;
			foreach (int s in GameManager.instance.score_list_before_this_hole.shot_score_array)
				strokes += s;
			return new List<RoomUserInfo> { new RoomUserInfo { nickname = label_BotName.text, sumshotcount = strokes } };
		}
	}
}
