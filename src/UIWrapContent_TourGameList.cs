using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// Recycled list of tournament slots, filled by Popup_TourGameList after a successful fetch. It
/// uses the same negative index range and Abs mapping as the other wrap lists, and passes each
/// entry to the cell's Slot_TourGame.
/// </summary>
public class UIWrapContent_TourGameList : UIWrapContent 
{
    #region MonoCallback
    void Awake()
	{
        onInitializeItem = this.SetListItem;

    }
    #endregion

    // Field

    private List<TourLiveInfo> infosList = new List<TourLiveInfo>();

    public virtual void UpdateInfosList(List<TourLiveInfo> newList)
    {
        // The list is kept by reference and must be non-null, because Count is read right after.
        this.infosList = newList;

        minIndex = -(infosList.Count - 1);
        maxIndex = 0;

        Reset(true);
    }

    #region Local
    void SetListItem(GameObject go, int wrapIndex, int realIndex)
    {
        int index = Mathf.Abs(realIndex);

        if (index < 0 || index >= infosList.Count)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

		Slot_TourGame controller = go.GetComponent<Slot_TourGame>();
        if (controller == null)
        {
            return;
        }

		// SetInfo only fills the static text; the slot's own Update keeps the status and countdown
		// current.
		controller.SetInfo(infosList[index]);
    }

	#endregion
}
