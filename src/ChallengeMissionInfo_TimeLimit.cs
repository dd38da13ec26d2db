/*
 * Shows the remaining mission time as a countdown label, refreshed every frame from the time
 * stored in MissionDataCenter.
 */
using UnityEngine;

public class ChallengeMissionInfo_TimeLimit : MonoBehaviour
{
	public UILabel Text_TimeLimit;

	void Update()
	{
		UpdateTimeLimit();
	}

	public void UpdateTimeLimit()
	{
		System.TimeSpan spam = MissionDataCenter.GetRemainTime();
		if(spam.TotalSeconds > 0)
		{
			// 90 seconds remaining shows "01:30".
			Text_TimeLimit.text = string.Format("{0:D2}:{1:D2}", spam.Minutes, spam.Seconds);
		}
		else
		{
			// Once no time is left the label shows 00:00, wrapped in an NGUI color tag so it
			// renders red.
			Text_TimeLimit.text = string.Format("[FF0000]{0:D2}:{1:D2}[-]", 0, 0);
		}
	}

	public void SetTimeLimit(int limit_second)
	{
		// Converts seconds to TimeSpan ticks (10,000,000 per second), e.g. 90 s becomes
		// 900,000,000 ticks, then redraws right away.
		MissionDataCenter.SetRemainTime(limit_second * 10000000L);
		UpdateTimeLimit();
	}

	public void Show()
	{
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
