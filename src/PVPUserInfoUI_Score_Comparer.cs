using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared;

//PVP 스코어보드를 자동정렬할때 이용하는 Comaparer
//핸디캡을 고려해 순위를 정한다.
internal class PVPUserInfoUI_Score_Comparer : IComparer<PVPUserInfoUI_Item>  {

	//총스코어 순으로 정렬기준정하기
	public int Compare(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
	{
		// A player who gave up always sorts after the other, whatever the scores; when both gave
		// up, the first argument is put last.
		if (f1.is_give_up == true) return 1;
		if (f2.is_give_up == true) return -1;
		

		GlobalMapInfo map_global_info = CommonDataCenter.Provider.CurrentMapInfo();
		if(map_global_info == null)
		{
			string str = string.Format("게임맵 : {0}를 찾을 수 없습니다.", CommonDataCenter.Provider.CurrentMapID());

			// With no map info the first player is put ahead, and the formatted message is never
			// logged.
			return -1;
		}
		int par = map_global_info.par;
		// Counts the finished holes plus the one in play, capped at the course length; e.g. 2
		// finished of 9 sums holes 0 to 2.
		int hole_count = Mathf.Min(CommonDataCenter.Provider.FinishHoleCount + 1, CommonDataCenter.Provider.TotalHoleCount);
		int sum1 = 0;
		for (int i = 0; i < hole_count; i++)
		{
			// Every hole is measured against the current map's single par, so the sum is strokes
			// over par, lower being better.
			sum1 += (f1.count[i] - par);
		}

		int sum2 = 0;
		for (int i = 0; i < hole_count; i++)
		{
			sum2 += (f2.count[i] - par);
		}

		//스코어가 같을경우 핸디캡 포인트로 비교한다.
		if (sum1 == sum2)
		{
			int i1_point = f1.GetPointResult(hole_count);
			int i2_point = f2.GetPointResult(hole_count);
			//핸디캡 포인트 결과 같을 경우 동순위
			if(i1_point == i2_point) 
			{ 
				// Handicap points also tie, so seat order decides and the order stays stable
				// between frames.
				if (f1.slotNum < f2.slotNum) return -1; //사리우선순위로 정령
				if (f1.slotNum > f2.slotNum) return 1; //사리우선순위로 정령
				return 0;
			}

			//포인트 경과 큰게 우선됨.
			return i2_point.CompareTo(i1_point);
		}
		// Ascending order: fewer strokes over par ranks first.
		return sum1 - sum2;
	}

	//friendly에서 사용됨
	//총타수로 비교하고 같으면 총포인트로 비교한다.
	public int FriendlyScoreboardCompare(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
	{
		if (f1.is_give_up == true) return 1;
		if (f2.is_give_up == true) return -1;

		List<int> mapIndices = CommonDataCenter.Provider.GetMapIndices(0, -1);
		// Per-hole pars line up with count by index, so pars must hold at least playHoleCount
		// entries.
		int[] pars = Global_MapTable.GetMapPars(mapIndices);
		
		int sum1 = 0;
		int sum2 = 0;
		//총타수 비교하기
		for(int i = 0 ; i < f1.playHoleCount; ++i)
		{
			sum1 += (f1.count[i] - pars[i]); 
		}
		
		for(int i = 0 ; i < f2.playHoleCount; ++i)
		{
			sum2 += (f2.count[i] - pars[i]);
		}
		
		//총타수 적은놈부터
		if (sum1 < sum2) return -1;
		if (sum1 > sum2) return 1;
		
		//총타수가 같으면 핸디캡포인트 비교
		int score1 = f1.GetTotalScore();
		int score2 = f2.GetTotalScore();
		if (score1 == score2)
		{
			//총포인트가 같으면 더많이한사람 우위
			if(f1.playHoleCount > f2.playHoleCount) return -1;
			if(f1.playHoleCount < f2.playHoleCount) return 1;
			//제일 작은 시간으로
			if (f1.m_TotalPlayingTimeSecs < f2.m_TotalPlayingTimeSecs) return -1;
			if (f1.m_TotalPlayingTimeSecs > f2.m_TotalPlayingTimeSecs) return 1;

			//다 같으면 슬롯순으로 한다.
			if(f1.slotNum < f2.slotNum) return -1; //사리우선순위로 정령
			if(f1.slotNum > f2.slotNum) return 1; //사리우선순위로 정령
			return 0;
		}
		
		//포인트 경과 큰게 우선됨.
		return score2.CompareTo(score1);
	}

	//마지막 홀의 타수로 비교하고 같으면 포인트로 비교한다.
	public int FriendlyShotCompare(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
	{
		if (f1.is_give_up == true) return 1;
		if (f2.is_give_up == true) return -1;
		
		List<int> mapIndices = CommonDataCenter.Provider.GetMapIndices(0, -1);
		int[] pars = Global_MapTable.GetMapPars(mapIndices);

		// Index of the hole in play, counted from zero and capped at the last hole.
		int finish_hole_idx = Mathf.Min(CommonDataCenter.Provider.FinishHoleCount + 1, CommonDataCenter.Provider.TotalHoleCount) - 1;

		int sum1 = 0;
		int sum2 = 0;
		//스코어 비교하기
		if(f1.playHoleCount > finish_hole_idx && f2.playHoleCount > finish_hole_idx)
		{
			sum1 = f1.count[finish_hole_idx] - pars[finish_hole_idx];
			sum2 = f2.count[finish_hole_idx] - pars[finish_hole_idx];
		
			if (sum1 < sum2) return -1;
			if (sum1 > sum2) return 1;

			
			int score1 = f1.score[finish_hole_idx];
			int score2 = f2.score[finish_hole_idx];
			//핸디캡포인트 같으면 시간 비교
			if (score1 == score2)
			{
				if (f1.m_TotalPlayingTimeSecs < f2.m_TotalPlayingTimeSecs) return -1;
				if (f1.m_TotalPlayingTimeSecs > f2.m_TotalPlayingTimeSecs) return 1;

				if(f1.slotNum < f2.slotNum) return -1; //사리우선순위로 정령
				if(f1.slotNum > f2.slotNum) return 1; //사리우선순위로 정령
				return 0;
			}

			//포인트 경과 큰게 우선됨.
			return score2.CompareTo(score1);
		}
		else
		{
			// Hole points alone decide when either player has not reached this hole, with seat
			// order breaking ties.
			int score1 = f1.score[finish_hole_idx];
			int score2 = f2.score[finish_hole_idx];

			//포인트 경과 큰게 우선됨.
			if(score1 == score2)
			{
				if(f1.slotNum < f2.slotNum) return -1; //사리우선순위로 정령
				if(f1.slotNum > f2.slotNum) return 1; //사리우선순위로 정령
				return 0;
			}

			return score2.CompareTo(score1);
		}
	}

	//현재 홀의 타수별 포인트로 정렬한다.
	public int ShotCompare(PVPUserInfoUI_Item f1, PVPUserInfoUI_Item f2)
	{
		if (f1.is_give_up == true) return 1;
		if (f2.is_give_up == true) return -1;

		int score1 = 0;
		int score2 = 0;

		int now_hole = CommonDataCenter.Provider.FinishHoleCount+1;
		// Shots are counted from one, so this is the number of shots already taken on this hole.
		int now_shot = CommonDataCenter.m_PVPModeData.m_ShotCount-1;

		//현재 홀에 수행된 타수 구하기
		for(int i=0; i<f1.shotResultNotifyQueue.Count; i++)
		{
			if(f1.shotResultNotifyQueue[i].holenum == now_hole)
				++score1; 
		}

		for(int i=0; i<f2.shotResultNotifyQueue.Count; i++)
		{
			if(f2.shotResultNotifyQueue[i].holenum == now_hole)
				++score2;
		}

		//현재 타수보다 많이 친 경우 현재 타수까지만 비교한다.
		if(now_shot < score1) score1 = now_shot;
		if(now_shot < score2) score2 = now_shot;

		//타수별 포인트 조사
		int sum1 = f1.GetShotPoint(now_hole, score1);
		int sum2 = f2.GetShotPoint(now_hole, score2); 

		//포인트가 동일하면
		if (sum1 == sum2)
		{
			//소셜 배틀일 경우
			if( CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
			{
				//플레이 시간순으로 비교
				if (f1.m_TotalPlayingTimeSecs < f2.m_TotalPlayingTimeSecs) return -1;
				if (f1.m_TotalPlayingTimeSecs > f2.m_TotalPlayingTimeSecs) return 1;
			}
			//슬롯번호 비교
			if (f1.slotNum < f2.slotNum) return -1; //사리우선순위로 정령
			if (f1.slotNum > f2.slotNum) return 1; //사리우선순위로 정령
			return 0;

		}
		// Higher shot points rank first.
		return sum2.CompareTo(sum1); //역순 SORT
	}
}
