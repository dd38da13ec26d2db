using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// Recycled list of achievement entries. UpdateInfosList stores the list, sets the index range from
/// -(Count-1) to 0 and resets the wrap. SetListItem maps each real index through Abs and fills a
/// UIWrapContentCell_Achievement with that entry.
/// </summary>
public class UIWrapContent_TourGameDetailList : UIWrapContent 
{
    #region MonoCallback
    void Awake()
    {
        onInitializeItem = this.SetListItem;

    }
    #endregion

    List<AchievementInfo> infosList = new List<AchievementInfo>();

    public virtual void UpdateInfosList(List<AchievementInfo> newList)
    {
        this.infosList = newList;

        // For 3 entries the range is -2..0, and the cell with real index -2 shows entry 2.
        minIndex = -(infosList.Count - 1);
        maxIndex = 0;

        Reset(true);
    }
  
    void SetListItem(GameObject go, int wrapIndex, int realIndex)
    {
        int index = Mathf.Abs(realIndex);

        // Out-of-range cells are hidden; a cell without the component stays active but is not
        // filled.
        if (index < 0 || index >= infosList.Count)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

        UIWrapContentCell_Achievement controller = go.GetComponent<UIWrapContentCell_Achievement>();
        
        if (controller == null)
        {
            return;
        }

        controller.SetCellInfoFromAchievementInfo(infosList[index]);
    }

}
