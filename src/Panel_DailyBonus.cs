using UnityEngine;
using Shared;

/// <summary>
/// Today's attendance bonus: the item and quantity the day of attendance gives. Closing it lets
/// the lobby go on to the month's attendance rewards.
/// </summary>
public class Panel_DailyBonus : MonoBehaviour
{
	public UILabel Label_Day;
	public UILabel Label_Item;
	public UILabel Label_Qty;

	public void Init()
	{
		JALMETEC_PACKET.SC_SocialAttendance attendance = CommonDataCenter.m_SocialAttendance;
		AttendanceMonthlyItem item = Global_AttendanceMonthlyTable.Instance.GetAttedanceItem(attendance.userType, attendance.accruedCnt);
		Label_Day.text = string.Format(Localization.Get("ATTENDANCE_DAY"), attendance.accruedCnt);
		if (item != null)
		{
			ItemInfo info = Global_ItemTable.GetItemInfo(item.itemindex);
			Label_Item.text = info != null ? Localization.Get(info.item_name) : string.Empty;
			Label_Qty.text = string.Format("x{0}", item.qty);
		}
		else
		{
			Label_Item.text = string.Empty;
			Label_Qty.text = string.Empty;
		}
	}

	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
