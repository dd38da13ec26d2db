using System;
using UnityEngine;
using Shared;

/// <summary>
/// The licence pension: every licence the player holds adds gold each hour since the pension was
/// last taken, up to a day's worth (reward_max).
/// </summary>
public class Popup_License : MonoBehaviour
{
	public UILabel Text_Reward;
	public int reward_per_license = 100;
	public int max_hours = 24;
	public int reward_max = 0;

	public int Set_LicenseRewardInfo()
	{
		GlobalStageModeData data = CommonDataCenter.m_GlobalStageModeData;
		int reward_per_hour = data.aquired_license * reward_per_license;
		reward_max = reward_per_hour * max_hours;

		double hours = Math.Max(0.0, (Time_Handler.ServerTime - data.license_reward_time).TotalHours);
		int result = (int)Math.Min(reward_max, hours * reward_per_hour);
		Text_Reward.text = string.Format("{0:N0}", result);
		return result;
	}

	public void Activate()
	{
		Set_LicenseRewardInfo();
		gameObject.SetActive(true);
	}

	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}
}
