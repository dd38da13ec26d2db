using System.Collections.Generic;
using UnityEngine;
using Shared;

/// <summary>
/// The month's attendance rewards of the player's group, a slot a day: the days attended are
/// stamped, and the new stamp shows when today was just counted.
/// </summary>
public class Panel_AttendanceReward : MonoBehaviour
{
	public UILabel[] Label_Qty = new UILabel[7];
	public UISprite[] Sprite_Stamp = new UISprite[7];
	public UISprite Sprite_NewStamp;

	public void SetAttendanceReward(byte userType, byte accruedCnt, bool isNewAttendance)
	{
		List<AttendanceMonthlyItem> items = new List<AttendanceMonthlyItem>(Global_AttendanceMonthlyTable.Instance.GetAttendanceItemList(userType));
		items.Sort((a, b) => a.day.CompareTo(b.day));
		for (int i = 0; i < Label_Qty.Length; ++i)
		{
			bool hasDay = i < items.Count;
			Label_Qty[i].gameObject.SetActive(hasDay);
			Sprite_Stamp[i].gameObject.SetActive(hasDay && items[i].day <= accruedCnt);
			if (hasDay)
				Label_Qty[i].text = string.Format("x{0}", items[i].qty);
		}
		Sprite_NewStamp.gameObject.SetActive(isNewAttendance && accruedCnt > 0);
	}

	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
