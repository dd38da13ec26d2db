using UnityEngine;
using System.Collections.Generic;
using Shared;

/// <summary>
/// Recycled list of battle results. UpdateInfosList swaps in a new list, sets the index range from
/// -(Count-1) to 0 and resets the wrap. SetListItem maps each cell's real index through Abs and
/// fills a PVP_ResultListItem with that record.
/// </summary>
public class UIWrapContent_PVPResults : UIWrapContent 
{

    private PVP_Popup_ViewResult parent;
    private List<Global_BattleRecord> resultList = new List<Global_BattleRecord>();

    #region MonoCallback
    void Awake()
    {
        onInitializeItem = this.SetListItem;

    }
    #endregion

    public void SetParent (PVP_Popup_ViewResult viewResult)
    {
        this.parent = viewResult;
    }

    public virtual void UpdateInfosList(List<Global_BattleRecord> newList)
    {
        this.resultList = newList;

        // Real indices run from negative up to 0, e.g. 5 records give -4..0; newList must be
        // non-null because Count is read right away.
        minIndex = -(resultList.Count - 1);
        maxIndex = 0;

        Reset(true);
    }
  
    #region Local
    void SetListItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Abs turns the non-positive real index into a list position, e.g. -3 shows record 3.
        int index = Mathf.Abs(realIndex);

        if (index < 0 || index >= resultList.Count)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

        PVP_ResultListItem controller = go.GetComponent<PVP_ResultListItem>();
        if (controller == null)
        {
            return;
        }

		controller.SetData( resultList[index] );
    }

   
    #endregion
}
