/*
 * Fills the friendly-match streak panel. SetData picks the title sprite and effect by recovery
 * state, writes the win and prize labels, takes the record list, and resizes the wrap content's
 * items to the list's count before passing the list on. The list is held by reference, so
 * Recover's removal also shortens the list the caller passed in. InfoInitialize clears the labels
 * and removes every item, and the item count is also pushed to the PVP_FriendlyMatch singleton
 * when it exists.
 */
using System;
using System.Collections.Generic;
using JALMETEC_PACKET;
using Shared;
using UnityEngine;

public class PVP_FriendlyMatchInfo : MonoBehaviour
{
	private int curMatchWinGame;

	public UISprite sprite_StreakTitle;

	public UILabel label_Streak;

	public UILabel label_StreakPrize;

	public GameObject titleEffectObj;

	public GameObject EmptyDescObj;

	public PVP_MatchStreakItem streakItem;

	public UIWrapContent_MatchStreak wrapContentMatchStreak;

	private List<FriendlyMatchRecord> matchRecordList = new List<FriendlyMatchRecord>();

	private readonly string[] titleImageTexts = new string[0];

	private void Awake()
	{
		// Hidden until the first SetData has built the items and passed the list.
		wrapContentMatchStreak.gameObject.SetActive(false);
	}

	private void Update()
	{
	}

	public void SetData(bool recover, int curWinGame, int rewardItemIndex, int rewardItemQty, int recoverTrophyCount, bool freeRecover, List<FriendlyMatchRecord> friendlyMatchRecord)
	{
		if (recover)
		{
			titleEffectObj.SetActive(false);
			sprite_StreakTitle.spriteName = "fm_02";
		}
		else
		{
			titleEffectObj.SetActive(true);
			sprite_StreakTitle.spriteName = "fm_01";
		}
		label_Streak.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_TOTAL_WIN"), curWinGame);
		// The n0 format adds group separators and no decimals, so 12000 shows as "x 12,000" under
		// a culture that groups with commas.
		label_StreakPrize.text = string.Format("x {0:n0}", rewardItemQty);
		// Clear runs only when no list is passed, so when the field already holds the previous
		// caller's list, that list is emptied then.
		if (friendlyMatchRecord != null)
		{
			matchRecordList = friendlyMatchRecord;
		}
		else
		{
			matchRecordList.Clear();
		}
		int count = matchRecordList.Count;
		if (count == 0)
		{
			EmptyDescObj.SetActive(true);
		}
		else
		{
			EmptyDescObj.SetActive(false);
		}
		// Items are resized before UpdateList so there is one item per record when the list is
		// applied.
		SetMatchStreakChildObject(count);
		wrapContentMatchStreak.UpdateList(matchRecordList);
		wrapContentMatchStreak.gameObject.SetActive(true);
	}

	public void SetMatchStreakChildObject(int size)
	{
		// Surplus items are destroyed from the end backwards, then the same range is cut from the
		// child list. With 6 children and size 4, indexes 5 and 4 are destroyed, then
		// RemoveRange(4, 2) runs.
		if (wrapContentMatchStreak.GetChildren().Count > size)
		{
			for (int num = wrapContentMatchStreak.GetChildren().Count - 1; num >= size; num--)
			{
				UnityEngine.Object.DestroyImmediate(wrapContentMatchStreak.GetChildren()[num].gameObject);
			}
			wrapContentMatchStreak.GetChildren().RemoveRange(size, wrapContentMatchStreak.GetChildren().Count - size);
		}
		else
		{
			int num2 = size - wrapContentMatchStreak.GetChildren().Count;
			for (int i = 0; i < num2; i++)
			{
				PVP_MatchStreakItem pVP_MatchStreakItem = UnityEngine.Object.Instantiate(streakItem);
				pVP_MatchStreakItem.transform.parent = wrapContentMatchStreak.transform;
				pVP_MatchStreakItem.transform.localPosition = Vector3.zero;
				pVP_MatchStreakItem.transform.localScale = Vector3.one;
			}
		}
		if (PVP_FriendlyMatch.instance != null)
		{
			PVP_FriendlyMatch.instance.streakCount = size;
			// From four items up, the scroll bar is moved to its end value.
			if (size >= 4)
			{
				PVP_FriendlyMatch.instance.streakScrollBar.value = 1f;
			}
		}
	}

	public void InfoInitialize()
	{
		matchRecordList.Clear();
		label_Streak.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_TOTAL_WIN"), 0);
		label_StreakPrize.text = string.Format("x {0}", 0);
		EmptyDescObj.SetActive(true);
		SetMatchStreakChildObject(0);
	}

	/// <summary>
	/// Drops the last record and returns a copy of the rest; an empty list gives null.
	/// </summary>
	public List<FriendlyMatchRecord> Recover()
	{
		List<FriendlyMatchRecord> result = null;
		if (matchRecordList.Count > 0)
		{
			matchRecordList.RemoveAt(matchRecordList.Count - 1);
			result = new List<FriendlyMatchRecord>(matchRecordList);
		}
		return result;
	}

	public PVP_MatchStreakItem GetMatchStreakItem(int index)
	{
		if (wrapContentMatchStreak.GetChildren().Count > index)
		{
			PVP_MatchStreakItem component = wrapContentMatchStreak.GetChildren()[index].gameObject.GetComponent<PVP_MatchStreakItem>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}
}
