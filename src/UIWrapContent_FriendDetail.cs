using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The friends list of the friends popup's tabs: one FriendDetailItem per friend.
/// </summary>
public class UIWrapContent_FriendDetail : UIWrapContent
{
	List<Shared.FriendInfoAccepted> friendList = new List<Shared.FriendInfoAccepted>();

	void Awake()
	{
		onInitializeItem = this.SetListItem;
	}

	public void UpdateSeqsList(List<Shared.FriendInfoAccepted> list)
	{
		// Keeps the caller's list, not a copy.
		friendList = list;

		// Indices run from -(Count-1) to 0; for example, 3 friends give -2 to 0. SetListItem takes
		// the absolute value as the list index.
		minIndex = -(friendList.Count - 1);
		maxIndex = 0;

		Reset(true);
	}

	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int index = Mathf.Abs(realIndex);

		// Cells past the end of the list are hidden rather than filled.
		if (index >= friendList.Count)
		{
			go.SetActive(false);
			return;
		}

		go.SetActive(true);
		go.GetComponent<FriendDetailItem>().SetInfo(friendList[index]);
	}
}
