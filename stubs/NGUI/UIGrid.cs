// Stand-in for the NGUI kit's UIGrid, UISlider and UICamera: they hold their values; UIGrid lays its active children out in a row.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	public System.Collections.Generic.List<Transform> GetChildList()
	{
		var list = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) list.Add(child);
		return list;
	}

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition()
	{
		int x = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * x++, 0f, 0f);
		}
	}
}

public class UICamera : MonoBehaviour
{
	public static Vector3 lastWorldPosition;
	public static Camera currentCamera;
}
