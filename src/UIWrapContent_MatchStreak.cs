/*
 * Recycled list of recent friendly match results. UpdateList stores the records, sets the index
 * range from 0 to Count and resets the wrap. SetListItem then picks the record for each visible
 * cell, works out its outcome and whether it joins the next record, and passes these to
 * PVP_MatchStreakItem.
 */
using UnityEngine;
using System.Collections.Generic;

using JALMETEC_PACKET;
using Shared;

/// <summary>
/// 최근 승패 리스트
/// </summary>
public class UIWrapContent_MatchStreak : UIWrapContent
{
	List<FriendlyMatchRecord> recordList = new List<FriendlyMatchRecord>();

	#region MonoCallback

	void Awake()
	{
		onInitializeItem = this.SetListItem;
	}

	#endregion

	#region Public Func

	
	// 목록 새로 갱신하기
	public virtual void UpdateList(List<FriendlyMatchRecord> list)
	{
		if(list != null)
		{
			recordList = list;
		}
		
		// More than five records turns culling off; five or fewer turn it on.
		if (recordList.Count > 5)
			cullContent = false;
		else
			cullContent = true;

		minIndex = 0;		
		// maxIndex is Count, one past the last record; SetListItem hides any cell that maps to
		// index Count.
		maxIndex = recordList.Count;

		Reset(false);
		Reset(true);
	}
	#endregion
	
	#region Private Func
	/// <summary>
	/// 각 칸에 데이터 매칭
	/// </summary>
	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int index = Mathf.Abs(realIndex);
		
		if (index < 0 || index >= recordList.Count)
		{
			go.SetActive(false);
			return;
		}
		
		go.SetActive (true);

		PVP_MatchStreakItem controller = go.GetComponent<PVP_MatchStreakItem>();
		if (controller == null)
		{
			return;
		}
		
		FriendlyMatchRecord recordItem = recordList[index];
		
		// curWin above 0 gives WIN, 0 gives HOLD and -1 gives LOSE; any other negative value keeps
		// the HOLD default.
		eMatchOutcome outcome = eMatchOutcome.HOLD; 
		if(recordItem.curWin > 0)
		{
			outcome = eMatchOutcome.WIN;
		}
		else if(recordItem.curWin == 0)
		{
			outcome = eMatchOutcome.HOLD;
		}
		else if(recordItem.curWin == -1)
		{
			outcome = eMatchOutcome.LOSE;
		}
		
		bool isContinueWin = false;
		int nextIndex = index+1;
		
		if(nextIndex < recordList.Count)
		{
			// Joined only when both this record and the next have curWin of 0 or more, e.g. 2
			// followed by 0 is true, 2 followed by -1 is false.
			if(recordList[nextIndex].curWin >= 0 && recordItem.curWin >= 0)
			{
				isContinueWin = true;		
			}
			
		}

		controller.SetData(index, (recordItem.curWin > 0), outcome, recordItem.curWin, recordItem.gameOrder, recordItem.resultGrade, isContinueWin);
		
	}

	#endregion
}
