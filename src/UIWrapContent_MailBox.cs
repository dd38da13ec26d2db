using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// The mail rows of the mailbox's pick ticket, tee and gift tabs: one MailBoxItem per mail.
/// </summary>
public class UIWrapContent_MailBox : UIWrapContent
{
	private Panel_MailBox parent;
	private List<MailInfo> infosList = new List<MailInfo>();

	void Awake()
	{
		onInitializeItem = this.SetListItem;
	}

	public void SetParent(Panel_MailBox mailBox)
	{
		parent = mailBox;
	}

	public virtual void UpdateInfosList(List<MailInfo> newList)
	{
		infosList = newList;

		minIndex = -(infosList.Count - 1);
		maxIndex = 0;

		Reset(true);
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

		MailBoxItem controller = go.GetComponent<MailBoxItem>();
		if (controller == null)
			return;

		controller.set_item(infosList[index], index, parent);
	}
}
