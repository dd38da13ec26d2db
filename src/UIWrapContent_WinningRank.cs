/*
 * Recycled win ranking list. UpdateList keeps the previous data when given null, sets the index
 * range from -(Count-1) to 0 and resets the wrap twice. SetListItem maps each real index through
 * Abs to a rank record and passes its fields to PVP_WinningRankingItem.SetData.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared;
// 승리 랭킹 리스트 관리자
public class UIWrapContent_WinningRank : UIWrapContent 
{


	private List<Global_FriendlyMatchRankData> rankDataList = new List<Global_FriendlyMatchRankData>();
			
	public bool test = false;
	public int check = 0;
		
	#region for Pooling
	void Awake()
	{
		// UIWrapContent 에서 제공하는 리스트 제어 delegate를 등록한다.
		onInitializeItem = this.SetListItem;
	}
	
	#endregion
	
	#region Management List
	
	// 목록 새로 갱신하기
	public virtual void UpdateList(List<Global_FriendlyMatchRankData> list)
	{
		/// 갱신되는 정보만큼 UIWrapContent를 갱신한다.

		if(list != null)
		{
			// On a null list the old data stays, and the range below is rebuilt from it.
			rankDataList = list;
		}

		minIndex = -(rankDataList.Count - 1);
		maxIndex = 0;

		Reset(false);		
		Reset(true);
	}
	#endregion
	
	#region Extended Method

	/// <summary>
	/// 각 아이템에 실제 데이터 매칭
	/// </summary>
	void SetListItem(GameObject go, int wrapIndex, int realIndex)
	{
		int index = Mathf.Abs(realIndex);
		
		if (index < 0 || index >= rankDataList.Count)
		{
			go.SetActive(false);
			return;
		}
		
		go.SetActive (true);
		
		PVP_WinningRankingItem controller = go.GetComponent<PVP_WinningRankingItem>();
		if (controller == null)
		{
			return;
		}
		
		Global_FriendlyMatchRankData rankData = rankDataList[index];
		// The rank is passed unchanged, so a record with rank -1 shows "-" in its row.
		controller.SetData(rankData.rank, rankData.countryCode, rankData.nickName, rankData.curWin, rankData.totalPlayNum, rankData.score);
		
	}

	#endregion
}
