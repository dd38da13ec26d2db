using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// The rows of the received-items popup: one MailReceiveAllItem per item taken.
/// </summary>
public class UIWrapContent_MailAll : UIWrapContent
{
	private List<MailItemInfo> infosList = new List<MailItemInfo>();

	void Awake()
	{
		onInitializeItem = this.SetListItem;
	}

	public virtual void UpdateInfosList(List<MailItemInfo> newList)
	{
		// Keeps the caller's list, not a copy.
		infosList = newList;

		// Indices run from -(Count-1) to 0. SetListItem takes the absolute value as the list
		// index.
		minIndex = -(infosList.Count - 1);
		maxIndex = 0;

		Reset(true);
	}

	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int index = Mathf.Abs(realIndex);

		// Cells past the end of the list are hidden rather than filled.
		if (index >= infosList.Count)
		{
			go.SetActive(false);
			return;
		}

		go.SetActive(true);

		MailReceiveAllItem controller = go.GetComponent<MailReceiveAllItem>();
		// A cell without the component stays active but is not filled.
		if (controller == null)
			return;

		controller.set_item(infosList[index]);
	}
}
