using System.Collections.Generic;
using UnityEngine;
using Shared;

/// <summary>
/// The match's progress popup: the players' rows in their ranking order (PVPUserInfoUI_Score_Comparer),
/// opened from the menu's ranking button or at a hole's end; Next closes it and runs what its opener gave it, or after
/// the match's end leaves for the lobby.
/// </summary>
public class InGame_Popup_PVPProgress : MonoBehaviour
{
	public enum Popup_Type
	{
		Btn_Ranking,
		Hole_End,
	}

	public UILabel[] label_Rows;
	public Popup_Type type;
	public List<PVPUserInfoUI_Item> ranking = new List<PVPUserInfoUI_Item>();
	public bool m_IsPVPEnd = false;
	System.Action m_OnNext;

	public void SetPVPEnd(bool isEnd)
	{
		m_IsPVPEnd = isEnd;
	}

	/// <summary>The menu's ranking view opened over a hole's standings keeps what their Next goes on to.</summary>
	public void Activate(System.Action onNext, Popup_Type popupType)
	{
		if (onNext != null || !gameObject.activeSelf)
		{
			m_OnNext = onNext;
			type = popupType;
		}
		gameObject.SetActive(true);
		ranking = new List<PVPUserInfoUI_Item>(CommonDataCenter.m_PVPUserInfoUI_ItemList);
		ranking.Sort(new PVPUserInfoUI_Score_Comparer());
		for (int i = 0; label_Rows != null && i < label_Rows.Length; ++i)
			label_Rows[i].text = i < ranking.Count ? string.Format("{0}. {1}", i + 1, ranking[i].userNickname) : string.Empty;
	}

	/// <summary>Once the match has ended (the end-game notice), Next leaves it for the lobby, whoever opened the popup.</summary>
	public void OnBtn_Next()
	{
		gameObject.SetActive(false);
		if (m_IsPVPEnd)
			GameManager.instance.ExitGame("Scene_PVPMainGlobal");
		else if (m_OnNext != null)
			m_OnNext();
	}
}
