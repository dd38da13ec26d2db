// Stand-in for the NGUI kit's UIPanel: the root of a panel of widgets; it holds its alpha and depth, nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth { get; set; }
	public Vector4 baseClipRegion { get; set; }
}
