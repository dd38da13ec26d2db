/*
 * Shows a VIP badge for the user's first owned premium and, when tapped, its remaining time.
 * SetActive picks the premium entry and shows or hides the badge. While the text is enabled,
 * Update rewrites it every frame.
 */
using UnityEngine;
using System;
using Shared;

public class MainGlobal_Vip : MonoBehaviour 
{
	public UISprite Sprite_Vip;
	public UILabel Text_Vip;
	
	private PremiumOwnedInfo premiumOwnInfo;
	
	private void Update()
	{
		if (Text_Vip.enabled)
		{
			SetVipTime();
		}
	}
	
	public void SetActive(bool isActive)
	{
		if (isActive)
		{
			if (CommonDataCenter.m_GlobalPremiumOwnList.Count > 0)
			{
				Sprite_Vip.enabled = true;
				// Only the first owned premium is shown; with an empty list the badge hides, but
				// premiumOwnInfo keeps any entry picked earlier.
				premiumOwnInfo = CommonDataCenter.m_GlobalPremiumOwnList[0];
			}
			else
			{
				Sprite_Vip.enabled = false;
			}
			Text_Vip.enabled = false;
			SetVipTime();
		}
		else
		{
			Sprite_Vip.enabled = false;
			Text_Vip.enabled = false;
		}
	}
	
	public void ToggleVipText()
	{
		if (Sprite_Vip.enabled)
		{
			Text_Vip.enabled = !Text_Vip.enabled;
			SetVipTime();
		}
	}
	
	private void SetVipTime()
	{
		if (premiumOwnInfo == null) return;
		
		TimeSpan t = premiumOwnInfo.m_ExpireTime - Time_Handler.ServerTime;
		// Over a day shows both parts, e.g. 2 days followed by 3 hours and 10 minutes; under a day
		// shows only hours and minutes.
		if (t.Days > 0)
		{
			string str_day = string.Format(Localization.Get("MAIN_FRIENDS_DESC_TIME_DAY"), t.Days);
			string str_hour = string.Format(Localization.Get("MAIL_BOX_REMAINHOURS"), t.Hours, t.Minutes);
			Text_Vip.text = string.Format("{0} {1}", str_day, str_hour);
		}
		else 
		{
			string str_t = string.Format(Localization.Get("MAIL_BOX_REMAINHOURS"), t.Hours, t.Minutes);
			Text_Vip.text = str_t;
		}
	}
}
