// Stand-in for the NGUI kit's UIWrapContent, with the game's Reset(bool): it lays its child items out and hands each one to onInitializeItem with its real index; nothing scrolls.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public OnInitializeItem onInitializeItem;
	public int itemSize = 100;
	public int minIndex = 0;
	public int maxIndex = 0;

	protected UIScrollView mScroll;
	protected List<Transform> mChildren = new List<Transform>();

	/// <summary>The child items, in their order under this object.</summary>
	public List<Transform> GetChildren()
	{
		mChildren.Clear();
		foreach (Transform child in transform) mChildren.Add(child);
		return mChildren;
	}

	/// <summary>
	/// Puts the items back at the top, one item size apart; with updateItems also fills each one. A
	/// list whose indexes run below zero goes down (real index -i, as NGUI's vertical lists), any
	/// other across (real index i).
	/// </summary>
	public void Reset(bool updateItems)
	{
		List<Transform> children = GetChildren();
		bool down = minIndex < 0;
		for (int i = 0; i < children.Count; ++i)
		{
			children[i].localPosition = down ? new Vector3(0f, -i * itemSize, 0f) : new Vector3(i * itemSize, 0f, 0f);
			if (updateItems && onInitializeItem != null) onInitializeItem(children[i].gameObject, i, down ? -i : i);
		}
	}
}
