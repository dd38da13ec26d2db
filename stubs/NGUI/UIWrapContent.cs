// Stand-in for the NGUI kit's UIWrapContent, with the game's Reset(bool) and GetChildren(): it lays its items out one item size apart from the scroll view's first shown row and hands each to onInitializeItem with its real index.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public OnInitializeItem onInitializeItem;
	public int itemSize = 100;
	public bool cullContent = true;
	public int minIndex = 0;
	public int maxIndex = 0;
	public UIScrollView mScroll;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		Reset(false);
	}

	/// <summary>The items as the last Reset gathered them.</summary>
	public List<Transform> GetChildren()
	{
		return mChildren;
	}

	/// <summary>Gathers the child items again and fills them; with resetPosition the scroll view goes back to the top first.</summary>
	public void Reset(bool resetPosition)
	{
		if (mScroll == null) mScroll = GetComponentInParent<UIScrollView>();
		mChildren.Clear();
		foreach (Transform child in transform) mChildren.Add(child);
		// The scroll view goes to its top as ResetPosition puts it, without ResetPosition's own WrapContent: the items are filled once, here.
		if (resetPosition && mScroll != null) mScroll.transform.localPosition = Vector3.zero;
		WrapContent();
	}

	/// <summary>
	/// Item i shows row first + i, where first is the row at the scroll view's offset, kept within the
	/// index range. A vertical list's real indexes count down from 0 (as NGUI's do), a horizontal one's up.
	/// </summary>
	public void WrapContent()
	{
		bool horizontal = mScroll != null && mScroll.movement == UIScrollView.Movement.Horizontal;
		int first = 0;
		if (mScroll != null)
			first = Mathf.FloorToInt((horizontal ? -mScroll.transform.localPosition.x : mScroll.transform.localPosition.y) / itemSize);
		first = Mathf.Clamp(first, 0, Mathf.Max(0, maxIndex - minIndex + 1 - mChildren.Count));
		for (int i = 0; i < mChildren.Count; ++i)
		{
			int row = first + i;
			mChildren[i].localPosition = horizontal ? new Vector3(row * itemSize, 0f, 0f) : new Vector3(0f, -row * itemSize, 0f);
			if (onInitializeItem != null) onInitializeItem(mChildren[i].gameObject, i, horizontal ? row : -row);
		}
	}
}
