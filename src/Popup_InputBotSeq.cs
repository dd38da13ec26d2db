using System.Collections.Generic;
using UnityEngine;
using Shared;

/// <summary>
/// Developer popup of the step panel: the bot data seqs to play the selected step against, one
/// input each.
/// </summary>
public class Popup_InputBotSeq : MonoBehaviour
{
	public UILabel Text_Step;
	public UIInput[] Input_BotSeq;

	public void SetStepIndex(int stepIndex)
	{
		Text_Step.text = stepIndex.ToString();
	}

	/// <summary>
	/// The typed seqs in input order; empty inputs are skipped, and anything that is not a number
	/// gives null.
	/// </summary>
	public List<LoadStageBotDataInfo> LoadBotInfoList
	{
		get
		{
			List<LoadStageBotDataInfo> list = new List<LoadStageBotDataInfo>();
			for (int i = 0; i < Input_BotSeq.Length; i++)
			{
				string value = Input_BotSeq[i].value.Trim();
				if (value.Length == 0) continue;

				int seq;
				if (!int.TryParse(value, out seq)) return null;

				LoadStageBotDataInfo info = new LoadStageBotDataInfo();
				info.botOrder = list.Count;
				info.botSeq = seq;
				list.Add(info);
			}
			return list;
		}
	}
}
