using System.Collections.Generic;
using Shared;
using UnityEngine;

/// <summary>
/// The PVP match records popup: a row for each record (made from the row prefab as needed), or the
/// empty notice when there are none. The records it is given are the lobby's record list.
/// </summary>
public class PVP_Popup_ViewResult : MonoBehaviour
{
	public PVP_MainGlobal pvpMain;
	public UIWrapContent_PVPResults wrapContent;
	public PVP_ResultListItem pfResultListItem;
	public UILabel label_Empty;

	public void SetResultItem(List<Global_BattleRecord> records)
	{
		if (pvpMain != null)
			pvpMain.pvpRecordList = records;

		for (int j = wrapContent.transform.childCount; j < records.Count; j++)
		{
			PVP_ResultListItem item = (PVP_ResultListItem)Instantiate(pfResultListItem);
			item.transform.parent = wrapContent.transform;
		}
		wrapContent.SetParent(this);
		wrapContent.UpdateInfosList(records);
	}

	public void Set_EmptyLabel(int count)
	{
		label_Empty.gameObject.SetActive(count == 0);
	}

	public void OnClick_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
