using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// The mission rows of the missions popup: one UIWrapContentCell_Achievement per mission, scrolled
/// so that the focused one is the first shown.
/// </summary>
public class UIWrapContent_Achievement : UIWrapContent
{
	private List<AchievementInfo> infosList = new List<AchievementInfo>();

	void Awake()
	{
		onInitializeItem = this.SetListItem;
	}

	public virtual void UpdateInfosList(List<AchievementInfo> newList, int focusIdx)
	{
		infosList = newList;

		minIndex = -(infosList.Count - 1);
		maxIndex = 0;

		Reset(true);

		if (focusIdx > 0 && mScroll != null)
			mScroll.MoveRelative(new Vector3(0f, focusIdx * itemSize, 0f));
	}

	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int index = Mathf.Abs(realIndex);

		if (index >= infosList.Count)
		{
			go.SetActive(false);
			return;
		}

		go.SetActive(true);

		UIWrapContentCell_Achievement controller = go.GetComponent<UIWrapContentCell_Achievement>();
		if (controller == null)
			return;

		controller.SetCellInfoFromAchievementInfo(infosList[index]);
	}
}
