// Stand-in for the NGUI kit's UITable: Reposition lays the active children out one under another.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public float padding = 0f;

	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, y, 0f);
			UIWidget widget = child.GetComponent<UIWidget>();
			y -= (widget != null ? widget.height : 0) + padding;
		}
	}

	/// <summary>The children, inactive ones included, in their order.</summary>
	public System.Collections.Generic.List<Transform> GetChildList()
	{
		var list = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in transform) list.Add(child);
		return list;
	}
}
